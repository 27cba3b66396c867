 /*
  * Runs a hammer-throwing enemy attack. Attack1 plays a throw, drops the hammer onto board case 5
  * and hands off to HammerBehavior. HammerBehavior moves the hammer one orthogonal step at a time,
  * choosing each step through GetNewCase, and runs CheckDamage on every case it lands on. The
  * m_hasHit flag is shared between these methods: CheckDamage sets it when it lands a blow, and
  * that stops the hopping loop.
  */
 using UnityEngine;
 using System.Collections;
 using System.Collections.Generic;
 
 public class AIWhackAMole : BaseAI
 {
     public AIAttackDefinition Attack;
     public float MoveTimePerCase = .2f;
     public float HitDelay = .15f;
     private bool m_hasHit;
     private GameObject m_hammer;
     private ActorViewStandAlone m_hammerBodyView;
     private ActorViewStandAlone m_hammerShadowView;
 
     /// <summary>
     /// The first AI parameter supplies the attack definition and the time per step; the second
     /// supplies the action sequence list and the hit delay.
     /// </summary>
     public AIWhackAMole(EnemyView enemy) : base(enemy)
     {
         var parms = enemy.Informations.AIParams;
         Attack = parms[0].AttackDefinition;
         ListActions = parms[1].ListSequenceActions;
         MoveTimePerCase = parms[0].FloatValue;
         HitDelay = parms[1].FloatValue;
     }
 
     public override void BeforeStart()
     {
         // Attack1 and CheckDamage use the hammer root and its body and shadow views without null
         // checks, so these lookups must run before any attack.
         m_hammer = m_enemy.SpriteRenderer.transform.Find("HammerItem").gameObject;
         m_hammerBodyView = m_hammer.transform.Find("HammerBody").GetComponentInChildren<ActorViewStandAlone>();
         m_hammerShadowView = m_hammer.transform.Find("HammerShadow").GetComponentInChildren<ActorViewStandAlone>();
     }
 
     protected override IEnumerator Attack1()
     {
         m_enemy.SetState("IdleNoHammer");
         m_enemy.PlayAction("Throwing", false);
         // Zero-duration tweens snap the body one unit up and make the shadow transparent, which
         // sets up the drop-in tweened below.
         LeanTween.moveLocalY(m_hammerBodyView.gameObject, 1, 0);
         LeanTween.alpha(m_hammerShadowView.gameObject, 0, 0);
 
         yield return new WaitForSeconds(m_enemy.GetActionDuration("Throwing"));
 
         m_hammer.transform.position = MainGameplay.Instance.Board.Cases[5].transform.position;
 
         m_hammerShadowView.gameObject.SetActive(true);
         m_hammer.SetActive(true);
         LeanTween.moveLocalY(m_hammerBodyView.gameObject, 0, 0.5f).setEaseInOutSine();
         LeanTween.alpha(m_hammerShadowView.gameObject, 1, 0.5f).setEaseInOutSine();
 
         yield return new WaitForSeconds(0.5f);
 
         yield return HammerBehavior(MainGameplay.Instance.Board.Cases[5]);
     }
 
     protected IEnumerator HammerBehavior(BoardCase boardCase)
     {
         // oldCase starts equal to the start case, so the first GetNewCase call excludes only the
         // current case.
         var oldCase = boardCase;
 
         m_hasHit = false;
         yield return CheckDamage(boardCase);
         // The loop ends once CheckDamage sets m_hasHit, when no neighbour qualifies, or when the
         // enemy's life reaches zero; until then the hammer keeps hopping.
         while (!m_hasHit)
         {
             boardCase = GetNewCase(boardCase, ref oldCase);
 
             if (boardCase == null)
                 break;
 
             LeanTween.move(m_hammer, boardCase.transform.position, MoveTimePerCase);
             yield return new WaitForSeconds(MoveTimePerCase);
             yield return CheckDamage(boardCase);
 
             if (m_enemy.Life <= 0)
                 break;
         }
     }
 
     BoardCase GetNewCase(BoardCase currentCase, ref BoardCase oldCase)
     {
         List<BoardCase> listCaseAvailable = new List<BoardCase>();
         // Skipping the centre and the diagonals leaves the four orthogonal neighbours. For
         // example, at (2,3) after coming from (2,2), the candidates are whichever of (1,3), (3,3)
         // and (2,4) exist.
         for (int x = -1; x < 2; x += 1)
         {
             for (int y = -1; y < 2; y += 1)
             {
                 if (x == 0 && y == 0)
                     continue;
 
                 if (Mathf.Abs(x) + Mathf.Abs(y) == 2)
                     continue;
 
                 BoardCase newCase = MainGameplay.Instance.Board.GetCaseAt(currentCase.X + x, currentCase.Y + y);
 
                 if (newCase != null && newCase != currentCase && newCase != oldCase)
                     listCaseAvailable.Add(newCase);
             }
         }
 
         // When nothing qualifies, it returns null and leaves oldCase unchanged; HammerBehavior
         // treats null as the end of the run.
         if (listCaseAvailable.Count <= 0)
             return null;
 
         oldCase = currentCase;
         return listCaseAvailable[Random.Range(0, listCaseAvailable.Count)];
     }
 
     IEnumerator CheckDamage(BoardCase boardCase)
     {
         // On an empty case it returns at once, so the hammer moves on without pausing.
         if(boardCase.CurrentGroup != null)
         {
             yield return new WaitForSeconds(HitDelay);
             m_hammerBodyView.PlayAction("Attack", false);
 
             yield return new WaitForSeconds(.85f);
 
             // The group is checked again after the HitDelay plus 0.85 s wind-up, because it may
             // have left the case; only a group that is still there is hit.
             if (boardCase.CurrentGroup != null)
             {
                 m_hasHit = true;
                 boardCase.CurrentGroup.StartStun();
 
                 boardCase.DoDamage(GetDamage(Attack.AttackValue, false));
 
                 foreach (var unit in boardCase.CurrentGroup.Units)
                 {
                     // Each unit squashes to 0.2 height over 0.1 s, then after a 0.3 s delay
                     // bounces back to full height over 0.4 s.
                     LeanTween.scaleY(unit.gameObject, 0.2f, 0.1f);
                     LeanTween.scaleY(unit.gameObject, 1f, 0.4f).setEaseOutBounce().setDelay(0.3f);
                 }
 
                 yield return new WaitForSeconds(0.2f);
 
                 // On a hit the hammer is hidden and the enemy goes back to "Idle", replacing the
                 // "IdleNoHammer" state set by Attack1.
                 m_hammerShadowView.gameObject.SetActive(false);
                 m_hammerBodyView.PlayAction("Hide", false);
                 yield return new WaitForSeconds(0.24f);
                 m_hammer.SetActive(false);
                 boardCase.CurrentGroup.StopStun();
                 m_enemy.SetState("Idle");
                 m_enemy.PlayAction("Landing", false);
 
                 Camera.main.GetComponent<CameraTools>().Shake(0.05f, 20, 0.5f, Vector2.zero, 0);
 
                 yield return new WaitForSeconds(0.2f);
             }
             else
             {
                 // On a miss only Hide is played and the hammer stays active, so HammerBehavior
                 // continues to the next case.
                 m_hammerBodyView.PlayAction("Hide", false);
                 yield return new WaitForSeconds(0.24f);
             }
         }
     }
 }
