namespace CoreLib.Interfaces
{
    /// <summary>
    /// A state that an IStateContext can be set to.
    /// </summary>
    public interface IState
    {
    }
}
