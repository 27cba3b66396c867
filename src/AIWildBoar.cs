 /*
  * Runs a charge attack. The boar marks three cases, then slides down past the bottom of the
  * screen, accelerating as it goes and damaging heroes it touches. Afterwards it throws one or two
  * large sticks at random and drops back in at its start position. m_unitsHit is cleared at the
  * start of each charge, so CheckDamage hits each hero at most once per charge.
  */
 using UnityEngine;
 using System.Collections;
 using System.Collections.Generic;
 
 public class AIWildBoar : BaseAI
 {
     public AIAttackDefinition Attack;
     private List<HeroView> m_unitsHit;
     public float WaitOutOfView = 0.5f;
     public float WaitRush = 0.5f;
     public bool TwoSticks = true;
 
     /// <summary>
     /// Parameters 0 and 1 supply the attack definition, the action list and the two wait times;
     /// parameter 2 sets whether a second stick is thrown.
     /// </summary>
     public AIWildBoar(EnemyView enemy) : base(enemy)
     {
         var parms = enemy.Informations.AIParams;
         Attack = parms[0].AttackDefinition;
         ListActions = parms[1].ListSequenceActions;
         WaitOutOfView = parms[0].FloatValue;
         WaitRush = parms[1].FloatValue;
         TwoSticks = parms[2].BoolValue;
     }
 
     public override void BeforeStart()
     {
         m_unitsHit = new List<HeroView>();
     }
 
     IEnumerator RushTargets()
     {
         // Places three markers at depths 2, 1 and 0 of the enemy's cell, 0.2 s apart.
         int nbCaseDepth = 2;
         while (nbCaseDepth >= 0)
         {
             CreateTarget(MainGameplay.Instance.Board.GetCaseAt(m_enemy.CurrentCell, nbCaseDepth).transform.position, ResourcesFight.TargetAnimation, 1);
             yield return new WaitForSeconds(0.2f);
             nbCaseDepth--;
         }
     }
 
     protected override IEnumerator Attack1()
     {
         yield return new WaitForSeconds(.3f);
 
         m_unitsHit.Clear();
         m_enemy.Attackable = false;
         m_enemy.SetState("Run");
         m_enemy.PlayAction("Run", false);
         // Started on MainGameplay, so the markers appear while this coroutine waits out WaitRush.
         MainGameplay.Instance.StartCoroutine(RushTargets());
 
         yield return new WaitForSeconds(WaitRush);
 
         Vector3 startPosition = m_enemy.transform.position;
 
         float screenHeight = MainGameplay.Instance.GetPosition("ScreenMin").y - 1;
         float instanceY = m_enemy.transform.position.y;
         float bulletSpeedTimer = 1;
         while (instanceY > screenHeight)
         {
             // The step grows each frame as bulletSpeedTimer rises by 0.016, so after 60 frames
             // the speed is about 1.96 times the starting speed.
             instanceY -= 0.016f * Attack.BulletSpeed * bulletSpeedTimer * Time.deltaTime;
             bulletSpeedTimer += 0.016f;
 
             m_enemy.transform.position = new Vector3(m_enemy.transform.position.x, instanceY, m_enemy.transform.position.z);
 
             // Contact is tested every frame of the slide, not only at the end.
             CheckDamage();
 
             yield return new WaitForEndOfFrame();
         }
 
         BaseGameEvent.ShakeCameraBig(0.2f);
 
         yield return new WaitForSeconds(0.2f);
 
         // Picks from indices 0 to 11 except 7.
         List<int> listTargetsAvailable = new List<int>();
         for (int i = 0, imax = 12; i < imax; i += 1)
         {
             // il ne faut pas de sticks qui apparait en sortie d'attaque
             if (i == 7)
                 continue;
 
             listTargetsAvailable.Add(i);
         }
 
         int randomIndex1 = listTargetsAvailable[Random.Range(0, listTargetsAvailable.Count)];
         // Removing the first pick makes the second index always differ from it.
         listTargetsAvailable.Remove(randomIndex1);
         int randomIndex2 = listTargetsAvailable[Random.Range(0, listTargetsAvailable.Count)];
 
         AIGobelinShield.ThrowLargeStick(randomIndex1, 1f, 20, true);
         
         if (TwoSticks)
             AIGobelinShield.ThrowLargeStick(randomIndex2, 1f, 20, true);
 
         yield return new WaitForSeconds(WaitOutOfView);
 
         m_enemy.SetState("Idle");
 
         m_enemy.transform.position = startPosition;
         // The sprite is lifted 2 units and tweened back down over 0.2 s, so the boar appears to
         // drop in; it stays unattackable until this finishes.
         m_enemy.SpriteRenderer.transform.position += new Vector3(0, 2f, 0);
         LeanTween.moveY(m_enemy.SpriteRenderer.gameObject, startPosition.y, 0.2f);
 
         yield return new WaitForSeconds(0.2f);
 
         m_enemy.Attackable = true;
     }
 
     void CheckDamage()
     {
         bool applied = false;
         for(int i = 0, imax = MainGameplay.Instance.PlayerUnits.Count; i < imax; i += 1)
         {
             HeroView unit = MainGameplay.Instance.PlayerUnits[i];
             if (unit.GetGroup().CanAvoidAttack)
                 continue;
 
             if (m_unitsHit.Contains(unit))
                 continue;
 
             var vect = m_enemy.transform.position - unit.transform.position;
             vect.z = 0;
 
             var dist = vect.sqrMagnitude;
 
             // The threshold is 0.0064 squared units, so only heroes within 0.08 units in x and y
             // are hit.
             if (dist < 0.8f*0.8f*0.01f)
             {
                 unit.Hit(GetDamage(Attack.AttackValue, false), HitType.FightNormal, true);
                 m_unitsHit.Add(unit);
                 applied = true;
             }
         }
 
         // The camera shakes at most once per frame, however many heroes were hit.
         if(applied)
         {
             BaseGameEvent.ShakeCameraLittle(0.2f);
         }
     }
 }
