namespace CoreLib.Interfaces
{
    /// <summary>
    /// Interface used by a StateContext class.
    /// </summary>
    internal interface IStateContext
    {
        /// <summary>
        /// Sets the current state.
        /// </summary>
        /// <param name="state">Represents the new state.</param>
        void SetState(IState state);
    }
}
