/*
 * Checks the game-event dispatch with Probe components, each of which registers for some
 * GameEventTypes and appends "name:type" plus whatever its Read delegate extracts to a log list
 * shared within one test. Every test first resets the game through TestGame, then sends events
 * with NJUtil.SendGameEvent or a lobby tap and compares the whole log, so the order of handlers
 * and callbacks is part of what is checked. The cases cover which handlers a type reaches, each
 * handler reading the payload on its own, registration changes in the middle of a dispatch, and
 * callbacks after the handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventTests
{
    /// <summary>Records what it is sent, and what `read` takes from each event.</summary>
    class Probe : GameEventHandler
    {
        public List<string> Log;
        /// <summary>
        /// The default adds nothing, so an entry is just the probe's name and the event type, such
        /// as "other:Close_UI".
        /// </summary>
        public Func<GameEvent, string> Read = ge => "";

        public override void HandleGameEvent(GameEvent ge)
        {
            // The type and Read's text are joined with no separator, so a reader that wants one
            // adds it itself, as the ":" in the first test does.
            Log.Add(name + ":" + ge.event_type + Read(ge));
        }
    }

    static Probe Make(string name, List<string> log, params GameEventType[] types)
    {
        // The GameObject's name becomes the probe's name, which prefixes every log entry.
        Probe p = new GameObject(name).AddComponent<Probe>();
        // Log is set before any type is registered, so no event can reach HandleGameEvent while
        // Log is still null.
        p.Log = log;
        // With no types given, the probe hears nothing; it is still useful as a witness that stays
        // out of the log.
        foreach (GameEventType type in types)
            p.RegisterGameEvent(type);
        return p;
    }

    [Fact]
    public void LobbyTapReachesOnlyTheHandlersOfLobbyToIngame()
    {
        TestGame.StartToMain();
        List<string> log = new List<string>();
        // Registered after GameController, so it is called after it: the round is already getting ready.
        Make("late", log, GameEventType.LobbyToIngame).Read = ge => ":" + GameController.Instance.m_currentState;
        // Because "other" never appears in the log, the tap reaches no handler of LobbyActive or
        // Close_UI.
        Make("other", log, GameEventType.LobbyActive, GameEventType.Close_UI);

        TouchController.Instance.Touch_All();

        Assert.Equal(new[] { "late:LobbyToIngame:GameReady" }, log);
        Assert.False(Panel_UI.inst.Label_Start.gameObject.activeSelf);
        Assert.False(TouchController.Instance.isLobby);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EachHandlerReadsThePayloadFromTheStartAndPastTheEndGetsDefaults()
    {
        TestGame.Reset();
        List<string> log = new List<string>();
        // Four reads match the payload (enum, int, float, string); the last four run past its end
        // and must give 0, null, the enum's 0 and false.
        Func<GameEvent, string> read = ge => string.Join(",", ge.ReadEnum<InteriorType>(), ge.ReadInt(), ge.ReadFloat(), ge.ReadString(),
            ge.ReadInt(), ge.ReadString() == null, ge.ReadEnum<PrefabName>(), ge.ReadBool());
        Make("a", log, GameEventType.Select_InteriorSlot).Read = read;
        Make("b", log, GameEventType.Select_InteriorSlot).Read = read;

        // True because two handlers are registered for this type; compare the false result for an
        // unregistered type below.
        Assert.True(NJUtil.SendGameEvent(GameEventType.Select_InteriorSlot, null, InteriorType.Cup, 3, 2.5f, "x"));
        // No payload at all, as Touch_Close sends Close_UI: no PrefabName is 0, so UIController closes the top window.
        Assert.True(NJUtil.SendGameEvent(GameEventType.Select_InteriorSlot));

        // "a" and "b" log the same text, so the second handler starts from the first value and
        // does not continue where the first stopped. string.Join prints the null string as empty,
        // which is why "x" is followed by ",,".
        Assert.Equal(new[] { "a:Select_InteriorSlotCup,3,2.5,x,0,True,0,False", "b:Select_InteriorSlotCup,3,2.5,x,0,True,0,False",
            "a:Select_InteriorSlotNONE,0,0,,0,True,0,False", "b:Select_InteriorSlotNONE,0,0,,0,True,0,False" }, log);
        Assert.False(Enum.IsDefined(typeof(PrefabName), 0));
    }

    [Fact]
    public void HandlersThatUnregisterOrRegisterDuringDispatch()
    {
        TestGame.Reset();
        List<string> log = new List<string>();
        Probe first = Make("first", log, GameEventType.Unlock_City);
        Probe second = Make("second", log, GameEventType.Unlock_City);
        Probe third = null;
        // This reader runs inside HandleGameEvent, so its changes to registration happen in the
        // middle of a dispatch.
        first.Read = ge =>
        {
            // Like Grid_Stage's OnDisable/OnEnable: drop the other one, then add a newcomer.
            second.UnregisterGameEvent();
            // The guard keeps a second "third" from being made if this reader runs again.
            if (third == null)
                third = Make("third", log, GameEventType.Unlock_City);
            return "";
        };

        NJUtil.SendGameEvent(GameEventType.Unlock_City, null, 1);
        // Neither the handler dropped mid-dispatch nor the one added mid-dispatch is called for
        // this event.
        Assert.Equal(new[] { "first:Unlock_City" }, log);

        log.Clear();
        first.Read = ge => "";
        NJUtil.SendGameEvent(GameEventType.Unlock_City, null, 1);
        // The newcomer is called on the next send, after "first", in order of registration.
        Assert.Equal(new[] { "first:Unlock_City", "third:Unlock_City" }, log);

        // Registering again works; a destroyed handler is not called.
        log.Clear();
        second.RegisterGameEvent(GameEventType.Unlock_City);
        UnityEngine.Object.Destroy(third.gameObject);
        // Destroy is carried out only when a frame runs, so the frame comes before the send that
        // must skip "third".
        Host.Frame();
        NJUtil.SendGameEvent(GameEventType.Unlock_City, null, 1);
        Assert.Equal(new[] { "first:Unlock_City", "second:Unlock_City" }, log);
    }

    [Fact]
    public void CallbacksRunAfterTheHandlersAndUnregisteredTypesReachNobody()
    {
        TestGame.Reset();
        List<string> log = new List<string>();
        Make("h", log, GameEventType.Unlock_City);

        Assert.True(NJUtil.SendGameEvent(GameEventType.Unlock_City, () => log.Add("callback"), 1));
        // The actions in the list run in their order, after the handlers, just as the single
        // callback does.
        NJUtil.SendGameEvent_List(GameEventType.Unlock_City, "", "", new List<Action> { () => log.Add("list1"), () => log.Add("list2") }, 1);
        // False because no handler listens to this type, yet the callback still runs: "nobody"
        // ends the log.
        Assert.False(NJUtil.SendGameEvent(GameEventType.Unlock_Category, () => log.Add("nobody")));

        Assert.Equal(new[] { "h:Unlock_City", "callback", "h:Unlock_City", "list1", "list2", "nobody" }, log);
    }
}
