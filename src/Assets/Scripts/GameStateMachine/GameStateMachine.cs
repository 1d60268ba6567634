/*
 * Base battle state. It stores its GameState index from Init and provides empty Enter, Exit and
 * UpdateFrame hooks that each state overrides.
 */
using UnityEngine;

public class GameStateMachine : MonoBehaviour
{
    protected GameState m_stateIndex;

    public virtual void Init(GameState stateIndex)
    {
        m_stateIndex = stateIndex;
    }

    public virtual void Enter()
    {
        
    }

    public virtual void Exit()
    {
        
    }

    public virtual void UpdateFrame()
    {
        
    }

    public GameState GetStateIndex()
    {
        return m_stateIndex;
    }
}
