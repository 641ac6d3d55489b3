namespace CoreLib.SoftwareUpdater
{
    using CoreLib.Helpers;
    using CoreLib.Interfaces;
    using CoreLib.ViewModels;
    using System;

    /// <summary>
    /// The SoftwareUpdaterViewModel class represents a ViewModel for the SoftwareUpdater. [ViewModel]
    /// </summary>
    public class SoftwareUpdaterViewModel : ViewModelBase, IStateContext
    {
        /// <summary>
        /// The current valid state for the SoftwareUpdaterForms.
        /// </summary>
        SoftwareUpdaterStateBase _currentState;

        /// <summary>
        /// Creates a ViewModel for the SoftwareUpdater View.
        /// </summary>
        /// <param name="options">The options to use.</param>
        /// <param name="programName">The name of the program.</param>
        public SoftwareUpdaterViewModel(SoftwareUpdaterOptions options, string programName)
        {
            this.Options = options;

            // Create the initial state.
            var versionChecker = new VersionChecker();
            string url = versionChecker.IsBeta ? Defines.BetaSite : Defines.OnlineSite;

            this.SetState(new SoftwareUpdaterCheckVersionState(new SoftwareUpdaterStateContext()
            {
                StateContext = this,
                Options = options,
                FileCopier = new FileCopier(versionChecker.ExeDirectory),
                FileDownloader = new FileDownloader(url, versionChecker.ExeDirectory, programName),
                ProcessHelper = new ProcessHelper(),
                VersionChecker = versionChecker
            }));
        }

        /// <summary>
        /// Creates a ViewModel for the SoftwareUpdater View.
        /// </summary>
        /// <param name="fileDownloader">The FileDownloader to use. This can be a mock object for unit testing or the real FileDownloader.</param>
        /// <param name="fileCopier">The FileCopier to use. This can be a mock object for unit testing or the real FileCopier.</param>
        /// <param name="processHelper">The ProcessHelper to use. This can be a mock object for unit testing or the real ProcessHelper.</param>
        /// <param name="options">The options to use.</param>
        /// <param name="versionChecker">The component to use for version checking.</param>
        public SoftwareUpdaterViewModel(IFileDownloader fileDownloader, 
            IFileCopier fileCopier, 
            IProcessHelper processHelper, 
            SoftwareUpdaterOptions options, 
            VersionChecker versionChecker)
        {
            this.Options = options;
            this.SetState(new SoftwareUpdaterCheckVersionState(new SoftwareUpdaterStateContext()
            {
                StateContext = this,
                Options = options,
                FileCopier = fileCopier,
                FileDownloader = fileDownloader,
                ProcessHelper = processHelper,
                VersionChecker = versionChecker
            }));
        }  

        /// <summary>
        /// This event is fired when the SoftwareUpdater is done updating.
        /// </summary>
        public event EventHandler DoneUpdating;

        /// <summary>
        /// Gets the SoftwareUpdaterOptions.
        /// </summary>
        public SoftwareUpdaterOptions Options { get; private set; }

        /// <summary>
        /// Gets the current state.
        /// </summary>
        public SoftwareUpdaterStateBase CurrentState
        {
            get
            {
                return _currentState;
            }
        }

        /// <summary>
        /// Changes the state, or signals that updating is done if new state is null.
        /// </summary>
        /// <param name="state">The new state.</param>
        public void SetState(IState state)
        {
            if (state == null)
            {
                // Done updating.
                if (this.DoneUpdating != null)
                {
                    this.DoneUpdating(this, new EventArgs());
                }
            }
            else
            {
                _currentState = state as SoftwareUpdaterStateBase;
                FirePropertyChanged("CurrentState");
                // The state's thread starts once the state is current, so the next state it sets stays the last.
                _currentState.CreateAndStartThread();
            }
        }
    }
}
