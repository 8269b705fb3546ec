/*
 * Counts tasks to wait for against tasks finished. The total is set with SetNumberTaskToWait or
 * raised with AddTask, each OnTaskComplete adds one finished task, and IsCompleted turns true once
 * finished reaches the total.
 */
using UnityEngine;

public class RoutineWaiter
{
    public delegate void TaskCompleteDelegate();

    private int m_TaskCount = 0; // the number of task this object need to wait for
    private int m_TaskFinished = 0; // number of Task finished
    public string name;

    public RoutineWaiter(string _name)
    {
        this.name = _name;
    }

    public void SetNumberTaskToWait(int number)
    {
        m_TaskCount = number;
    }

    /// <summary>
    /// With no tasks set it is already complete, and extra completions keep it complete until
    /// Reset.
    /// </summary>
    public bool IsCompleted()
    {
        return m_TaskFinished >= m_TaskCount;
    }

    public void AddTask()
    {
        m_TaskCount++;
    }

    public void OnTaskComplete()
    {
        m_TaskFinished += 1;
    }


    public void Reset()
    {
        m_TaskCount = 0;
        m_TaskFinished = 0;
    }

    public int GetTaskCount()
    {
        return m_TaskCount;
    }

    public int GetTaskFinished()
    {
        return m_TaskFinished;
    }
}
