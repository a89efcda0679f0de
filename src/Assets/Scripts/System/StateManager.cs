// The game's state machine: Title, Matching, CountDown, Game, Result and the menu states.
using UniRx;
using UnityEngine;

public class StateManager : BelviNia.TJIOS.MonoSingleton<StateManager>
{
    public class State
    {
        public readonly string Name;
        /// <summary>
        /// Subscribers hook a state's start, end and per-frame update directly on these subjects.
        /// </summary>
        public Subject<Unit> OnStart = new Subject<Unit>();
        public Subject<Unit> OnEnd = new Subject<Unit>();
        public Subject<Unit> OnUpdate = new Subject<Unit>();

        public State(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// These static fields stay null until Awake runs, so subscribing to them any earlier throws.
    /// </summary>
    public static State Title, Matching, CountDown, Game, Result, Back, SettingUI, SkinUI, RouletteUI;

    public State Current { get; private set; }

    new void Awake()
    {
        base.Awake();
        Title = new State("Title");
        Matching = new State("Matching");
        CountDown = new State("CountDown");
        Game = new State("Game");
        Result = new State("Result");
        Back = new State("Back");
        SettingUI = new State("SettingUI");
        SkinUI = new State("SkinUI");
        RouletteUI = new State("RouletteUI");
        // Entering Back re-enters ShiftTo from inside Back's OnStart, so Back's end fires and
        // Current becomes Title before the outer call returns.
        Back.OnStart.Subscribe(_ => ShiftTo(Title));
    }

    void Update()
    {
        // 全てのStartが購読した後の最初のフレームでタイトルへ
        if (Current == null)
        {
            ShiftTo(Title);
        }
        // OnUpdate fires for the current state every frame, including the frame that first entered
        // Title.
        Current.OnUpdate.OnNext(Unit.Default);
    }

    public void ShiftTo(State next)
    {
        if (Current != null)
        {
            // End fires before Current changes, so end handlers still see the old state as
            // Current, while start handlers see the new one.
            Current.OnEnd.OnNext(Unit.Default);
        }
        Current = next;
        Debug.Log("State: " + next.Name);
        next.OnStart.OnNext(Unit.Default);
    }
}
