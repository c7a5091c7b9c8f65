using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh level, built as the example builds it, after its first frame.
/// </summary>
public abstract class LevelTest
{
    protected LevelTest()
    {
        Level.Open();
        Engine.Frame();
    }

    protected static Player P
    {
        get { return Player.Instance; }
    }

    protected static PlayerState State
    {
        get { return P.stateMachine.currentState; }
    }

    protected static void Frames(int _count)
    {
        for (int i = 0; i < _count; i++)
        {
            Engine.Frame();
        }
    }

    protected static void Seconds(float _seconds)
    {
        Frames((int)Math.Round(_seconds / Engine.step));
    }

    protected static T Get<T>(string _name)
    {
        return GameObject.Find(_name).GetComponent<T>();
    }

    protected static object Field(object _target, string _name)
    {
        return _target.GetType().GetField(_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(_target);
    }

    /// <summary>
    /// Walks with A or D until the player passes x, then releases the key and lets it stop.
    /// </summary>
    protected static void WalkTo(float _x)
    {
        bool right = _x > P.transform.position.x;
        HoldUntil(right ? KeyCode.D : KeyCode.A, () => right ? P.transform.position.x >= _x : P.transform.position.x <= _x);
        Frames(2);
    }

    protected static void HoldUntil(KeyCode _key, Func<bool> _done)
    {
        Engine.Hold(_key);
        for (int i = 0; i < 2000 && !_done(); i++)
        {
            Engine.Frame();
        }
        Engine.Release(_key);
    }
}
