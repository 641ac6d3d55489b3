/*
 * Final state after an install. Proceed is always enabled and restarts the program, while Cancel
 * only ends the flow.
 */
using System.IO;

namespace CoreLib.SoftwareUpdater
{
    public class SoftwareUpdaterSucceededState : SoftwareUpdaterStateBase
    {
        internal SoftwareUpdaterSucceededState(SoftwareUpdaterStateContext context)
            : base(context)
        {
        }

        protected override void StateThread()
        {
            IsBusy = false;
        }

        protected override bool CanProceed()
        {
            return true;
        }

        /// <summary>
        /// The state is cleared before Reboot, because ProcessHelper.Reboot kills this process.
        /// </summary>
        protected override void DoProceed()
        {
            _context.StateContext.SetState(null);
            _context.ProcessHelper.Reboot(Path.Combine(_context.VersionChecker.ExeDirectory, _context.VersionChecker.ExeFileName));
        }

        protected override void DoCancel()
        {
            _context.StateContext.SetState(null);
        }

    }
}
