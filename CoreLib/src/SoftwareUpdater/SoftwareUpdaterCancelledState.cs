/*
 * Terminal state after a cancel. Its thread body only clears IsBusy so that Proceed enables, and
 * proceeding ends the flow with a null state.
 */
namespace CoreLib.SoftwareUpdater
{
    public class SoftwareUpdaterCancelledState : SoftwareUpdaterStateBase
    {
        internal SoftwareUpdaterCancelledState(SoftwareUpdaterStateContext context)
            : base(context)
        {
        }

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
