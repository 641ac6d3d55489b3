/*
 * Terminal state entered when a state's thread throws. It keeps only the exception message, clears
 * busy so Proceed enables, and proceeding ends the flow.
 */
using System;

namespace CoreLib.SoftwareUpdater
{
    public class SoftwareUpdaterErrorOccuredState : SoftwareUpdaterStateBase
    {
        internal SoftwareUpdaterErrorOccuredState(SoftwareUpdaterStateContext context, Exception ex)
            : base(context)
        {
            ErrorMessage = ex.Message;
        }

        public string ErrorMessage { get; private set; }

        protected override void StateThread()
        {
            IsBusy = false;
        }

        protected override void DoProceed()
        {
            _context.StateContext.SetState(null);
        }

    }
}
