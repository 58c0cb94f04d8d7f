using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Abstract state for implement all states
/// </summary>
public abstract class AbstractState : NetworkBehaviour
{

    /// <summary>
    /// States form a chain through next: when UpdateState returns false the game master calls Exit,
    /// then Enter on next. A null next stops the machine.
    /// </summary>
    protected AbstractState previous;
    /// <summary>
    /// The following state
    /// </summary>
    public AbstractState next;

    /// <summary>
    /// Called at the creation of the new current state
    /// </summary>
    /// <param name="previous">previous state</param>
    public abstract void Enter(AbstractState previous);

    /// <summary>
    /// Called each frame
    /// </summary>
    /// <returns>False if the state is finished</returns>
    public abstract bool UpdateState();

    /// <summary>
    /// Called at the end of this state
    /// </summary>
    public abstract void Exit();
}
