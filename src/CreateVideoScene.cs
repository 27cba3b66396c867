/*
 * At startup, points FightManager at the object tagged ViewRoot, starts a StartPhase, turns each
 * unit in Datas into a hero, spawns the heroes through MainGameplay and then lines up the player
 * units one by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreateVideoScene : MonoBehaviour {
    public Transform EnemyPosition;

    public StatsData Datas;

    // Use this for initialization
    IEnumerator Start() {
        FightManager.Instance.ViewRoot = GameObject.FindGameObjectWithTag("ViewRoot").transform;
       
        FightManager.Instance.Phase = new StartPhase(null);

        foreach(UnitData data in Datas.UnitsList) {
            // Each entry in UnitsList must be a ClassData, or this cast throws.
            PlayerGameplay.Instance.Heroes.Add(new HeroInformation((ClassData)data));
        }
        PlayerGameplay.Instance.Heroes.Count.Log();
        MainGameplay.Instance.InitializeHeroes();
        yield return new WaitForSeconds(1);

        for(int i = 0; i < MainGameplay.Instance.PlayerUnits.Count; i++) {
            // Unit i is placed at x 1.455 and y -0.2·i, so the third unit lands at y -0.4, with
            // 0.2 seconds between placements.
            MainGameplay.Instance.PlayerUnits[i].transform.localPosition = new Vector3(1.455f, -i * 0.2f);

            yield return new WaitForSeconds(0.2f);
        }
    }
}
