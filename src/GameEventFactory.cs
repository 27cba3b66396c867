/*
 * Maps a location node type and its int parameters to the game event that runs it. Fight types
 * read enemy types from the parameters in order. NormalEvent looks up event data by the second
 * parameter and picks a class from its SpecialEvent. Every type other than Nothing that produces
 * no event logs an error and falls back to a plain BaseGameEvent, so only Nothing can return null.
 */
using UnityEngine;

public static class GameEventFactory
{
    public static BaseGameEvent GetGameEvent(LocationNode.NodeType type, params int[] parameters)
    {
        BaseGameEvent gameEvent = null;
        if (type == LocationNode.NodeType.NormalFight)
        {
            // Only NormalFight pads an empty parameter array: with no parameters it fights
            // (EnemyType)0. HardFight and BossFight need one parameter, DoubleFight two and
            // TripleFight three.
            if (parameters.Length == 0)
            {
                parameters = new int[1];
            }
            gameEvent = new FightGameEvent((EnemyType)parameters[0]);
        }
        else if (type == LocationNode.NodeType.HardFight)
        {
            gameEvent = new HardFightGameEvent((EnemyType)parameters[0]);
        }
        else if (type == LocationNode.NodeType.TripleFight)
        {
            gameEvent = new TripleFightGameEvent((EnemyType)parameters[0], (EnemyType)parameters[1], (EnemyType)parameters[2]);
        }
        else if (type == LocationNode.NodeType.DoubleFight)
        {
            gameEvent = new DoubleFightGameEvent((EnemyType)parameters[0], (EnemyType)parameters[1]);
        }
        else if (type == LocationNode.NodeType.BossFight)
        {
            gameEvent = new BossFightGameEvent((EnemyType)parameters[0]);
        }
        else if (type == LocationNode.NodeType.Tavern)
        {
            gameEvent = new HostelGameEvent();
        }
        else if (type == LocationNode.NodeType.Sanctuary)
        {
            gameEvent = new SanctuaryGameEvent();
        }
        else if (type == LocationNode.NodeType.DebugAllFight)
        {
            gameEvent = new AllFightInARowGameEvent();
        }
        else if (type == LocationNode.NodeType.DebugGameEvent)
        {
            gameEvent = new DebugGameEvent(EnemyType.Gobelin);
        }
        else if (type == LocationNode.NodeType.Shop)
        {
            gameEvent = new ShopGameEvent();
        }
        else if (type == LocationNode.NodeType.DebugAllSimpleEvent)
        {
            gameEvent = new AllSimpleEventsGameEvent();
        }
        else if (type == LocationNode.NodeType.NormalEvent)
        {
            // Only a first parameter of 24 is handled here. Any other value is logged, cast to
            // GameEventType, and the event then falls through to the BaseGameEvent fallback below.
            if (parameters[0] == 24)
            {
                // parameters[1] is the event ID for GetEvent. DontKillMonster also reads an enemy
                // from parameters[2], and TwoFightInARow reads enemies from parameters[2] and [3].
                SimpleGameEventInformation information = MainGameplay.Instance.EventDatas.GetEvent(parameters[1]);
                // A SpecialEvent not matched by any branch leaves gameEvent null, which ends in
                // the logged fallback.
                if (information.SpecialEvent == GameEventType.None)
                {
                    gameEvent = new Assets.Scripts.GameEvent.SimpleGameEvent(parameters[1]);
                }
                else if (information.SpecialEvent == GameEventType.DontKillMonster)
                {
                    gameEvent = new DontKillMonsterGameEvent(information, (EnemyType)parameters[2]);
                }
                else if (information.SpecialEvent == GameEventType.BombRain)
                {
                    gameEvent = new BombRainGameEvent(information);
                }
                else if (information.SpecialEvent == GameEventType.EasyBombRain)
                {
                    gameEvent = new EasyBombRainGameEvent(information);
                }
                else if (information.SpecialEvent == GameEventType.PuzzleSliding)
                {
                    gameEvent = new SlidingPuzzleGameEvent(information);
                }
                else if (information.SpecialEvent == GameEventType.CoinRain)
                {
                    gameEvent = new CoinRainGameEvent(information);
                }
                else if (information.SpecialEvent == GameEventType.TwoFightInARow)
                {
                    gameEvent = new TwoFightInARow(information, (EnemyType)parameters[2], (EnemyType)parameters[3]);
                }
            }
            else
            {
                Debug.LogError("WTF  + " + (GameEventType)parameters[0] + " ");
            }
        }
        else if (type == LocationNode.NodeType.Tutorial0)
        {
            gameEvent = new Tutorial0GameEvent();
        }
        else if (type == LocationNode.NodeType.Fountain)
        {
            gameEvent = new FountainGameEvent();
        }
        else if (type == LocationNode.NodeType.TutorialFakeFightTarget)
        {
            gameEvent = new TutorialFakeFight();
        }

        // For example, Fountain returns a FountainGameEvent, an unmatched type logs "can't find"
        // and returns a BaseGameEvent, and Nothing returns null without a log.
        if (type != LocationNode.NodeType.Nothing && gameEvent == null)
        {
            Debug.LogError("can't find " + type + "  ");
        }

        if (gameEvent == null && type != LocationNode.NodeType.Nothing)
        {
            gameEvent = new BaseGameEvent();
        }
            
        return gameEvent;
    }
}
