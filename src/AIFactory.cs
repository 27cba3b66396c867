/*
 * Builds the enemy AI object named by a type string. It resolves the string to a Type, compares it
 * against a fixed chain of AI classes, and calls the matching constructor with the enemy view. A
 * name that matches no branch is logged as an error and yields null.
 */
using System;
using UnityEngine;

public class AIFactory
{
    /// <summary>
    /// Callers must handle a null result: it comes back for unknown names and for strings that do
    /// not resolve to a type.
    /// </summary>
    public static BaseAI GetAI(string typeStr, EnemyView enemy)
    {
        // Type.GetType with a bare name searches only the calling assembly and the core library,
        // and it returns null when nothing matches. A null typeStr makes it throw
        // ArgumentNullException.
        Type type = Type.GetType(typeStr);
        // The comparisons test exact type equality, so a subclass of a listed AI is not matched by
        // its parent's branch. The order of the branches does not change the result.
        if (type == typeof(AIGobelinSpearman))
        {
            // Every branch passes the same EnemyView to a constructor taking only that view. A new
            // AI class needs both such a constructor and its own branch here.
            return new AIGobelinSpearman(enemy);
        }
        else if (type == typeof(AIGobelinTriple))
        {
            return new AIGobelinTriple(enemy);
        }
        else if (type == typeof(AIGobelinCannon))
        {
            return new AIGobelinCannon(enemy);
        }
        else if (type == typeof(AICavalier))
        {
            return new AICavalier(enemy);
        }
        else if (type == typeof(AIGobelinSiege))
        {
            return new AIGobelinSiege(enemy);
        }
        else if (type == typeof(AIGobelinMagician))
        {
            return new AIGobelinMagician(enemy);
        }
        else if (type == typeof(AIGobelinShield))
        {
            return new AIGobelinShield(enemy);
        }
        else if (type == typeof(AIGobelinAssassin))
        {
            return new AIGobelinAssassin(enemy);
        }
        else if (type == typeof(AIBomberBee))
        {
            return new AIBomberBee(enemy);
        }
        else if (type == typeof(AIGobelinSuperSiege))
        {
            return new AIGobelinSuperSiege(enemy);
        }
        else if (type == typeof(AIBossToad))
        {
            return new AIBossToad(enemy);
        }
        else if (type == typeof(AIFrog))
        {
            return new AIFrog(enemy);
        }
        else if (type == typeof(AIFroggy))
        {
            return new AIFroggy(enemy);
        }
        else if (type == typeof(AISnake))
        {
            return new AISnake(enemy);
        }
        else if (type == typeof(AIDoubleChicken))
        {
            // This constructor indexes AIParams at 0 and 1, so that enemy's data needs at least
            // two entries or creation throws.
            return new AIDoubleChicken(enemy);
        }
        else if (type == typeof(AIWildBoar))
        {
            return new AIWildBoar(enemy);
        }
        else if (type == typeof(AIBat))
        {
            return new AIBat(enemy);
        }
        else if (type == typeof(AIEvilTree))
        {
            // This constructor also reads AIParams entries 0 and 1, which sets the same two-entry
            // minimum for that enemy.
            return new AIEvilTree(enemy);
        }
        else if (type == typeof(AIMushroom))
        {
            return new AIMushroom(enemy);
        }
        else if (type == typeof(AITroll))
        {
            return new AITroll(enemy);
        }
        else if (type == typeof(AIBossSnowQueen))
        {
            return new AIBossSnowQueen(enemy);
        }
        else if (type == typeof(AIBigRat))
        {
            return new AIBigRat(enemy);
        }
        else if (type == typeof(AIIceShark))
        {
            return new AIIceShark(enemy);
        }
        else if (type == typeof(AIIceWolf))
        {
            return new AIIceWolf(enemy);
        }
        else if (type == typeof(AIScorpionPoison))
        {
            return new AIScorpionPoison(enemy);
        }
        else if (type == typeof(AIScorpionPike))
        {
            return new AIScorpionPike(enemy);
        }
        else if (type == typeof(AILizhard))
        {
            return new AILizhard(enemy);
        }
        else if (type == typeof(AIVulture))
        {
            return new AIVulture(enemy);
        }
        else if (type == typeof(AICactus))
        {
            return new AICactus(enemy);
        }
        else if (type == typeof(AICobra))
        {
            return new AICobra(enemy);
        }
        else if (type == typeof(AIFremen))
        {
            return new AIFremen(enemy);
        }
        else if (type == typeof(AIBossWorm))
        {
            return new AIBossWorm(enemy);
        }
        else if (type == typeof(AIIceSquid))
        {
            return new AIIceSquid(enemy);
        }
        else if (type == typeof(AITreant))
        {
            return new AITreant(enemy);
        }
        else if (type == typeof(AIIceElemental))
        {
            return new AIIceElemental(enemy);
        }
        else if (type == typeof(AIIceGobelinSiege))
        {
            return new AIIceGobelinSiege(enemy);
        }
        else if (type == typeof(AIBlueFireSpirit))
        {
            return new AIBlueFireSpirit(enemy);
        }
        else if (type == typeof(AIIceTroll))
        {
            return new AIIceTroll(enemy);
        }
        else if (type == typeof(AIIceBomber))
        {
            return new AIIceBomber(enemy);
        }
        else if (type == typeof(AIIceMagician))
        {
            return new AIIceMagician(enemy);
        }
        else if (type == typeof(AIGrasToss))
        {
            return new AIGrasToss(enemy);
        }
        else if (type == typeof(AICarrot))
        {
            return new AICarrot(enemy);
        }
        else if (type == typeof(AIPhoenix))
        {
            return new AIPhoenix(enemy);
        }
        else if (type == typeof(AISandElemental))
        {
            return new AISandElemental(enemy);
        }
        else if (type == typeof(AIGuard))
        {
            return new AIGuard(enemy);
        }
        else if (type == typeof(AISpider))
        {
            return new AISpider(enemy);
        }
        else if (type == typeof(AIPangolin))
        {
            return new AIPangolin(enemy);
        }
        else if (type == typeof(AIGobelinSpearmanTuto))
        {
            return new AIGobelinSpearmanTuto(enemy);
        }
        else if (type == typeof(AIPoisonGobelinSiege))
        {
            return new AIPoisonGobelinSiege(enemy);
        }
        else if (type == typeof(AIFrogSnow))
        {
            return new AIFrogSnow(enemy);
        }
        else if (type == typeof(AIPawn))
        {
            return new AIPawn(enemy);
        }
        else if (type == typeof(AIKnight))
        {
            return new AIKnight(enemy);
        }
        else if (type == typeof(AIRook))
        {
            return new AIRook(enemy);
        }
        else if (type == typeof(AICursedDice))
        {
            return new AICursedDice(enemy);
        }
        else if (type == typeof(AIGameTwister))
        {
            return new AIGameTwister(enemy);
        }
        else if (type == typeof(AIGameMonte))
        {
            return new AIGameMonte(enemy);
        }
        else if (type == typeof(AIGameNavalBattle))
        {
            return new AIGameNavalBattle(enemy);
        }
        else if (type == typeof(AIRoulette))
        {
            return new AIRoulette(enemy);
        }
        else if (type == typeof(AILizardManEngineer))
        {
            return new AILizardManEngineer(enemy);
        }
        else if (type == typeof(AILizardManCook))
        {
            return new AILizardManCook(enemy);
        }
        else if (type == typeof(AILizardManMassager))
        {
            return new AILizardManMassager(enemy);
        }
        else if (type == typeof(AILavaBee))
        {
            return new AILavaBee(enemy);
        }
        else if (type == typeof(AILavaTroll))
        {
            return new AILavaTroll(enemy);
        }
        else if (type == typeof(AICerberus))
        {
            return new AICerberus(enemy);
        }
        else if (type == typeof(AICursedBucket))
        {
            return new AICursedBucket(enemy);
        }
        else if (type == typeof(AILavaSiege))
        {
            return new AILavaSiege(enemy);
        }
        else if (type == typeof(AIBossDragon))
        {
            return new AIBossDragon(enemy);
        }
        else if (type == typeof(AIBossCemetery))
        {
            return new AIBossCemetery(enemy);
        }
        else if (type == typeof(AIAlquerque))
        {
            return new AIAlquerque(enemy);
        }
        else if (type == typeof(AIZombie))
        {
            return new AIZombie(enemy);
        }
        else if (type == typeof(AICheckers))
        {
            return new AICheckers(enemy);
        }
        else if (type == typeof(AIBishop))
        {
            return new AIBishop(enemy);
        }
        else if (type == typeof(AIWhackAMole))
        {
            return new AIWhackAMole(enemy);
        }
        else if (type == typeof(AILavaCrab))
        {
            return new AILavaCrab(enemy);
        }
        else if (type == typeof(AILavaGobelin))
        {
            return new AILavaGobelin(enemy);
        }
        else if (type == typeof(AILavaSquid))
        {
            return new AILavaSquid(enemy);
        }
        else if (type == typeof(AILavaElemental))
        {
            return new AILavaElemental(enemy);
        }

        // Reached when no branch returned, including when Type.GetType gave null because of a
        // misspelled or unqualified name.
        Debug.LogError("Unknown AI type = " + typeStr);
        return null;
    }
}
