/*
 * Base for the updater states. Each state is a view model whose StateThread runs on a background
 * thread, and its Proceed and Cancel commands move the shared context to another state. An
 * exception from StateThread replaces the state with an error state.
 */
using CoreLib.Interfaces;
using CoreLib.ViewModels;
using System.Windows.Input;
using System.Threading;
using System;
using System.Globalization;

namespace CoreLib.SoftwareUpdater
{
    public abstract class SoftwareUpdaterStateBase : ViewModelBase, IState
    {
        internal readonly SoftwareUpdaterStateContext _context;
        private Thread _updateThread;
        /// <summary>
        /// States start busy, so Proceed stays disabled until StateThread clears IsBusy.
        /// </summary>
        private bool _isBusy = true;
        private int _progressBarValue;
        private int _progressBarMax;

        internal SoftwareUpdaterStateBase(SoftwareUpdaterStateContext context)
        {
            _context = context;
            CancelCommand = new RelayCommand((o) => DoCancel());
            ProceedCommand = new RelayCommand((o) => DoProceed());
        }

        /// <summary>
        /// The thread copies the caller's cultures so that formatting matches the UI. As a
        /// background thread, it does not keep the process alive.
        /// </summary>
        internal void CreateAndStartThread()
        {
            _updateThread = new Thread(() =>
            {
                try
                {
                    StateThread();
                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception ex)
                {
                    // Any failure other than the abort used by DoCancel becomes an error state,
                    // set from this background thread.
                    _context.StateContext.SetState(new SoftwareUpdaterErrorOccuredState(_context, ex));
                }
            })
            {
                IsBackground = true,
                Priority = ThreadPriority.BelowNormal,
                CurrentCulture = CultureInfo.CurrentCulture,
                CurrentUICulture = CultureInfo.CurrentUICulture
            };

            _updateThread.Start();
        }

        protected virtual bool CanProceed()
        {
            return !IsBusy;
        }

        /// <summary>
        /// Needs CreateAndStartThread to have run first; otherwise _updateThread is null and this
        /// throws.
        /// </summary>
        protected virtual void DoCancel()
        {
            if (_updateThread.IsAlive)
                _updateThread.Abort();
            _context.StateContext.SetState(new SoftwareUpdaterCancelledState(_context));
        }

        protected virtual bool CanCancel()
        {
            return true;
        }

        protected abstract void StateThread();
        protected abstract void DoProceed();

        #region Public Members
        public ICommand ProceedCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Also notifies IsProceedEnabled and IsCancelEnabled, since both are computed from
        /// CanProceed and CanCancel and have no setters of their own.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            protected set
            {
                _isBusy = value;
                FirePropertyChanged("IsBusy");
                FirePropertyChanged("IsProceedEnabled");
                FirePropertyChanged("IsCancelEnabled");
            }
        }

        public bool IsProceedEnabled
        {
            get { return CanProceed(); }
        }

        public bool IsCancelEnabled
        {
            get { return CanCancel(); }
        }

        public int ProgressBarValue
        {
            get { return _progressBarValue; }
            protected set
            {
                _progressBarValue = value;
                FirePropertyChanged("ProgressBarValue");
            }
        }

        public int ProgressBarMax
        {
            get { return _progressBarMax; }
            protected set
            {
                _progressBarMax = value;
                FirePropertyChanged("ProgressBarMax");
            }
        }

        #endregion
    }
}
