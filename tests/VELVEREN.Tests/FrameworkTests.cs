/*
 * Tests the finite state machine that GameManager drives and the all-scenes singleton. The state
 * test wires three logging states the way the game does, then traces the enter/leave log through a
 * start, a transition fired from inside an enter hook, and a transition the state doesn't have.
 * The singleton test clears the engine loop, so no instance carries over from another test, and
 * then checks that a second component is removed on the next frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class FrameworkTests
{
    class LogState : FSMState
    {
        /// <summary>
        /// Static, so every state writes to one log; it lives on between tests in the process,
        /// which is why the fact clears it first.
        /// </summary>
        public static List<string> Log = new List<string>();
        /// <summary>
        /// Fired from DoBeforeEntering when Nested is set, so a state can hand off as soon as it is
        /// entered.
        /// </summary>
        public Transition EnterWith;
        public bool Nested;

        public LogState(StateID id)
        {
            stateID = id;
        }

        public override void DoBeforeEntering()
        {
            Log.Add("enter " + ID);
            if (Nested)
            {
                // Re-enters the machine from inside its own enter hook, which is the chained case
                // checked below.
                fsm.PerformTransition(EnterWith);
            }
        }

        public override void DoBeforeLeaving()
        {
            Log.Add("leave " + ID);
        }
    }

    [Fact]
    public void StateMachineFollowsTransitionsAsGameManagerUsesThem()
    {
        LogState.Log.Clear();
        FSNSystem fsm = new FSNSystem();
        LogState beforeStart = new LogState(StateID.S_BeforeStart);
        // Entering MainScene fires S_StartPlay, so reaching it moves on to LoadingScene within the
        // same PerformTransition call.
        LogState mainScene = new LogState(StateID.S_MainScene) { Nested = true, EnterWith = Transition.S_StartPlay };
        LogState loading = new LogState(StateID.S_LoadingScene);
        beforeStart.AddTransition(Transition.S_InitComplete, StateID.S_MainScene);
        mainScene.AddTransition(Transition.S_StartPlay, StateID.S_LoadingScene);
        fsm.AddState(beforeStart);
        fsm.AddState(mainScene);
        fsm.AddState(loading);

        fsm.Start(StateID.S_BeforeStart);
        Assert.Same(beforeStart, fsm.CurrentState);
        Assert.Equal(new[] { "enter S_BeforeStart" }, LogState.Log);

        // MainScene transitions again from its DoBeforeEntering (the beginner level goes straight to loading)
        fsm.PerformTransition(Transition.S_InitComplete);
        Assert.Same(loading, fsm.CurrentState);
        // PreState is MainScene rather than BeforeStart, because the chained transition ran last.
        Assert.Equal(StateID.S_MainScene, fsm.PreState);
        Assert.Equal(new[] { "enter S_BeforeStart", "leave S_BeforeStart", "enter S_MainScene", "leave S_MainScene", "enter S_LoadingScene" }, LogState.Log);

        // a transition the state doesn't have (S_BackToMainScene from LoadingScene) is ignored
        fsm.PerformTransition(Transition.S_BackToMainScene);
        Assert.Same(loading, fsm.CurrentState);
        // Still five entries, since the ignored transition ran no leave or enter hook.
        Assert.Equal(5, LogState.Log.Count);
    }

    class TestSingleton : UnityAllScenesSingleton<TestSingleton>
    {
    }

    [Fact]
    public void SingletonKeepsOneInstance()
    {
        // After Clear, GetInstance returns null, while Instance creates the object on first use.
        EngineLoop.Clear();
        Assert.Null(TestSingleton.GetInstance());
        TestSingleton first = TestSingleton.Instance;
        Assert.NotNull(first);
        Assert.Same(first, TestSingleton.GetInstance());

        TestSingleton duplicate = new GameObject("duplicate").AddComponent<TestSingleton>();
        // Unity's overloaded == reports a destroyed component as null, which is how the
        // duplicate's removal is seen.
        EngineLoop.RunFrame();
        Assert.True(duplicate == null);
        Assert.Same(first, TestSingleton.Instance);
        // Cleared again so the singleton doesn't reach the other tests in the Engine collection.
        EngineLoop.Clear();
    }
}
