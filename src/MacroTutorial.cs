/*
 * Runs the main-menu part of the tutorial as one coroutine that branches on the player's saved
 * tutorial step. Step 0 locks and dims the other menu buttons and points a hand at the adventure
 * button. Step 1 leads the player through the shop, a leader summon and purchase, then the hero
 * collection, and moves the step to 2. Step 2 locks the menu around the adventure button and moves
 * the step to 3. Step 5 presents the game modes and the wanted scroll, then ends the tutorial.
 * Each wait polls scene state frame by frame, so progress follows the player's actions, and one
 * hand object in m_handTuto is created, moved and destroyed along the way.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Must sit on an active GameObject, because the tutorial runs as a coroutine owned by this
/// component.
/// </summary>
public class MacroTutorial : MonoBehaviour
{
#region FIELDS
            /// <summary>
            /// Pointing-hand instance reused across stages: it is reparented and moved as focus
            /// changes, and destroyed and instantiated again between some stages.
            /// </summary>
            private GameObject m_handTuto;

#endregion
#region METHODS
                
    /// <summary>
    /// Starts the coroutine on this component, so it halts if this object is disabled or destroyed
    /// mid-tutorial.
    /// </summary>
    internal void Initialize() => StartCoroutine(InitializeEnumerator());
    
    /// <summary>
    /// Reads TutorialStep several times rather than once, so a branch that advances the step lets a
    /// later check in the same run match the new value.
    /// </summary>
    public IEnumerator InitializeEnumerator()
    { 
        // Step 0 only prepares the menu and places the hand; it does not change the step itself.
        if (PlayerGameplay.Instance.TutorialStep == 0)
        {
            // Debug trace that marks which branch ran.
            Debug.Log("测试1");
            //Désactivation des boutons
            MainMenuScene.Instance.ButtonHowToPlay.gameObject.SetActive(false);
            MainMenuScene.Instance.ButtonDaily.gameObject.SetActive(false);
            GraphicsTool.DarkenUI(MainMenuScene.Instance.ButtonClassic.gameObject);
            GraphicsTool.DarkenUI(MainMenuScene.Instance.ButtonDaily.gameObject);
            GraphicsTool.DarkenUI(MainMenuScene.Instance.ButtonShop.gameObject);
            GraphicsTool.DarkenUI(MainMenuScene.Instance.ButtonHeroes.gameObject);
            GraphicsTool.DarkenUI(MainMenuScene.Instance.ButtonTeams.gameObject);
            MainMenuScene.Instance.ButtonClassic.interactable = false;
            MainMenuScene.Instance.ButtonDaily.interactable = false;
            MainMenuScene.Instance.ButtonShop.interactable = false;
            MainMenuScene.Instance.ButtonHeroes.interactable = false;
            MainMenuScene.Instance.ButtonTeams.interactable = false;
            
            //Ajouter la main
            m_handTuto = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
            // The hand is parented to the adventure button's parent with worldPositionStays false.
            // Its local values are kept, so the local offset below places it 42 units under that
            // parent's origin.
            m_handTuto.transform.SetParent(MainMenuScene.Instance.ButtonAdventures.transform.parent, false);
            m_handTuto.transform.localPosition = new Vector3(0f, -42f, 0f);
        }
        else if (PlayerGameplay.Instance.TutorialStep == 1)
        {
            //Désactivation des boutons
            GraphicsTool.DarkenUI(MainMenuScene.Instance.ButtonClassic.gameObject);
            GraphicsTool.DarkenUI(MainMenuScene.Instance.ButtonDaily.gameObject);
            GraphicsTool.DarkenUI(MainMenuScene.Instance.ButtonTeams.gameObject);
            GraphicsTool.DarkenUI(MainMenuScene.Instance.ButtonHeroes.gameObject);
            GraphicsTool.DarkenUITextBlack(MainMenuScene.Instance.ButtonAdventures.gameObject);
            // Same lockdown as step 0, plus the adventure button, which is dimmed with a
            // text-aware variant and disabled so only the shop stays usable.
            MainMenuScene.Instance.ButtonHowToPlay.gameObject.SetActive(false);
            MainMenuScene.Instance.ButtonDaily.gameObject.SetActive(false);
            MainMenuScene.Instance.ButtonClassic.interactable = false;
            MainMenuScene.Instance.ButtonDaily.interactable = false;
            MainMenuScene.Instance.ButtonTeams.interactable = false;
            MainMenuScene.Instance.ButtonHeroes.interactable = false;
            MainMenuScene.Instance.ButtonAdventures.interactable = false;
            // Hides the collection notification so it does not draw attention away from the shop
            // during this stage.
            MainMenuScene.Instance.NotifCollection.SetActive(false);

            //Ajouter la main
            m_handTuto = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
            m_handTuto.transform.SetParent(MainMenuScene.Instance.ButtonShop.transform.parent, false);
            // Position is set in world space after parenting, so the hand sits 25 units right of
            // the shop button whatever the parent's layout.
            m_handTuto.transform.position = MainMenuScene.Instance.ButtonShop.transform.position + new Vector3(25f, 0f, 0f);
            // Rotated 90° around Z so the hand points sideways at the shop button.
            m_handTuto.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
            
            // Waits for the start screen to close before any message, then adds a half-second
            // pause.
            yield return new WaitUntil(() => !GameStartScreen.Instance.gameObject.activeSelf);
            yield return new WaitForSeconds(0.5f);

            //Afficher le message
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_SHOP"), GuardExpression.Happy, true);
            Debug.Log("测试22");
            //Attendre la fin du message
            yield return TutorialManager.WaitEndOfMessage();
            
            // Polls each frame until the player opens the shop. The yield after the lookup means
            // one more frame passes even once it is found.
            ShopCanvas l_fShop = null;
            while (l_fShop == null)
            {
                l_fShop = FindObjectOfType<ShopCanvas>();
                yield return new WaitForEndOfFrame();
            }
            
            // Every secondary shop button is disabled so only the summon path stays open.
            foreach (Button l_fButton in l_fShop.ButtonOthers)
            {
                l_fButton.interactable = false;
                foreach (Graphic l_fGraph in l_fButton.GetComponentsInChildren<Graphic>())
                {
                    // Only graphics with alpha above 0.5 are grayed. Color.gray is opaque, so a
                    // faint or hidden graphic (alpha 0.2, say) is left as is instead of becoming
                    // fully visible.
                    if(l_fGraph.color.a > 0.5f)
                        l_fGraph.color = Color.gray;
                }
            }
            foreach (GemButton l_fButton in l_fShop.GemsButtons)
            {
                l_fButton.SetInteractable(false);
            }

            // Back and summon are both locked while the next explanation plays. Summon is unlocked
            // again once the message closes.
            l_fShop.ButtonBack.interactable = false;
            l_fShop.ButtonSummon.interactable = false;
            GraphicsTool.DarkenUI(l_fShop.ButtonSummon.gameObject);

            //Afficher le message
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_BUY_LEADER_1"), GuardExpression.Neutral, true);
            
            //Attendre la fin du message
            yield return TutorialManager.WaitEndOfMessage();
            
            //Afficher le message
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_BUY_LEADER_2"), GuardExpression.Neutral, false);
            // This message is shown with false, and the code does not wait for it to end. Progress
            // comes from the player pressing the now-enabled summon button.
            l_fShop.ButtonSummon.interactable = true;
            GraphicsTool.LightenUI(l_fShop.ButtonSummon.gameObject);
            // Rotation is reset before reparenting so the hand points straight at the summon
            // button, 75 right and 58 down in world units.
            m_handTuto.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            m_handTuto.transform.SetParent(l_fShop.ButtonSummon.transform.parent, false);
            m_handTuto.transform.position = l_fShop.ButtonSummon.transform.position + new Vector3(75f, -58f, 0f);
            
            // The summon canvas turning active is the sign that the player pressed summon.
            while (!l_fShop.SummonCanvas.activeSelf)
            {
                yield return new WaitForEndOfFrame();
            }
            Debug.Log("测试24");
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_LEADER_RARITY"), GuardExpression.Neutral, true);
            //Attendre la fin du message
            yield return TutorialManager.WaitEndOfMessage();

            // The hand moves onto the summon title and becomes its last sibling so it draws above
            // the title's other children.
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_LEADER_RARITY2"), GuardExpression.Pointing, false);
            m_handTuto.transform.SetParent(l_fShop.SummonTitle, false);
            m_handTuto.transform.SetAsLastSibling();
            m_handTuto.transform.position = l_fShop.SummonTitle.position + new Vector3(0f, -8.5f, 0f);

            // Waits for the help panel to open, then hides the message and hand. The loop after it
            // waits for the panel to close again.
            while (!l_fShop.SummonHelp.activeInHierarchy)
            {
                yield return new WaitForEndOfFrame();
            }
            
            //Cacher le message
            TutorialManager.HideTutoMessage();
            Destroy(m_handTuto);
            
            while (l_fShop.SummonHelp.activeInHierarchy)
            {
                yield return new WaitForEndOfFrame();
            }

            // Keeps the returned message so it can be hidden directly once IsWaitingMessage
            // reports the player has finished with it.
            CanvasTutoMessage l_fMessage = TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_BUY_LEADER_3"), GuardExpression.Happy, true);

            while (TutorialManager.IsWaitingMessage())
            {
                yield return new WaitForEndOfFrame();
            }
            l_fMessage.Hide();

            // Short pause after hiding before the hand reappears on the buy button.
            yield return new WaitForSeconds(0.25f);
            
            m_handTuto = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
            // A fresh hand is placed as a child of the buy button, on its first child's position
            // and drawn last, so it overlays the button's own graphics.
            m_handTuto.transform.SetParent(l_fShop.ButtonBuyLeader.transform, false);
            m_handTuto.transform.SetAsLastSibling();
            m_handTuto.transform.position = l_fShop.ButtonBuyLeader.transform.GetChild(0).position;
            l_fShop.ButtonBuyLeader.interactable = true;
            GraphicsTool.LightenUI(l_fShop.ButtonBuyLeader.gameObject);
            
            // A purchase is detected by the unlocked leader list becoming non-empty. A player who
            // already owns a leader passes through at once.
            while (PlayerGameplay.Instance.LeadersUnlocked.Count == 0)
            {
                yield return new WaitForEndOfFrame();
            }
            LeaderLootCanvas l_fLoot = null;
            // Then waits for the loot screen that the purchase opens, and clears the message and
            // hand once it exists.
            while (l_fLoot == null)
            {
                l_fLoot = FindObjectOfType<LeaderLootCanvas>();
                yield return new WaitForEndOfFrame();
            }
            TutorialManager.HideTutoMessage();
            Destroy(m_handTuto);
            
            l_fShop.Close();
            l_fShop.Close();
            
            // Relies on Unity's object truthiness: a destroyed object compares false. The loop
            // ends only once both the shop and the loot screen are gone.
            while (l_fShop || l_fLoot)
            {
                yield return new WaitForEndOfFrame();
            }
            
            // Focus moves from shop to heroes: the shop is locked and dimmed, the heroes button
            // enabled and lightened.
            MainMenuScene.Instance.ButtonShop.interactable = false;
            MainMenuScene.Instance.ButtonHeroes.interactable = true;
            GraphicsTool.DarkenUI(MainMenuScene.Instance.ButtonShop.gameObject);
            GraphicsTool.LightenUI(MainMenuScene.Instance.ButtonHeroes.gameObject);

            m_handTuto = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
            m_handTuto.transform.SetParent(MainMenuScene.Instance.ButtonHeroes.transform.parent, false);
            m_handTuto.transform.position = MainMenuScene.Instance.ButtonHeroes.transform.position + new Vector3(-25f, 25f, 0f);
            // Rotated -90° and offset up-left so the hand points at the heroes button from the
            // other side than it did for the shop.
            m_handTuto.transform.rotation = Quaternion.Euler(0f, 0f, -90f);

            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_LEADER_COLLECTION_1"), GuardExpression.Neutral, true);

            //Attendre la fin du message
            yield return TutorialManager.WaitEndOfMessage();
            
            // Polls until the player opens the hero inventory, which is what ends this wait.
            ClassInventoryCanvas l_fInventory = null;
            while (l_fInventory == null)
            {
                l_fInventory = FindObjectOfType<ClassInventoryCanvas>();
                yield return new WaitForEndOfFrame();
            }
            
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_LEADER_COLLECTION_2"), GuardExpression.Pointing, true);

            //Attendre la fin du message
            yield return TutorialManager.WaitEndOfMessage();
            

            // Restores the adventure button that stage 1 dimmed and disabled, and relocks the
            // others, including heroes.
            GraphicsTool.LightenUITextBlack(MainMenuScene.Instance.ButtonAdventures.gameObject);
            MainMenuScene.Instance.ButtonAdventures.interactable = true;
            GraphicsTool.DarkenUI(MainMenuScene.Instance.ButtonHeroes.gameObject);
            MainMenuScene.Instance.ButtonClassic.interactable = false;
            MainMenuScene.Instance.ButtonDaily.interactable = false;
            MainMenuScene.Instance.ButtonShop.interactable = false;
            MainMenuScene.Instance.ButtonHeroes.interactable = false;
            MainMenuScene.Instance.ButtonTeams.interactable = false;
            // The hand is not destroyed here. It is reused on the adventure button with rotation
            // reset.
            m_handTuto.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            m_handTuto.transform.SetParent(MainMenuScene.Instance.ButtonAdventures.transform.parent, false);
            m_handTuto.transform.position = MainMenuScene.Instance.ButtonAdventures.transform.position;
            
            // Saving step 2 lets the separate check below match during this same run.
            PlayerGameplay.Instance.SetTutorialStep(2);
            Debug.Log("测试5");
        }
        
        // A separate if, not else-if, so a run that has just finished step 1 also enters here.
        if (PlayerGameplay.Instance.TutorialStep == 2)
        {
            Debug.Log("测试2");
            // Leaves only the adventure button usable and puts a new hand on it. The step then
            // moves to 3.
            MainMenuScene.Instance.ButtonAdventures.interactable = true;
            MainMenuScene.Instance.ButtonHowToPlay.gameObject.SetActive(false);
            MainMenuScene.Instance.ButtonDaily.gameObject.SetActive(false);
            MainMenuScene.Instance.ButtonClassic.interactable = false;
            MainMenuScene.Instance.ButtonDaily.interactable = false;
            MainMenuScene.Instance.ButtonShop.interactable = false;
            MainMenuScene.Instance.ButtonHeroes.interactable = false;
            MainMenuScene.Instance.ButtonTeams.interactable = false;
            m_handTuto = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
            m_handTuto.transform.SetParent(MainMenuScene.Instance.ButtonAdventures.transform.parent, false);
            m_handTuto.transform.position = MainMenuScene.Instance.ButtonAdventures.transform.position;
            
            PlayerGameplay.Instance.SetTutorialStep(3);
        }
        // Steps 3 and 4 have no branch here, so Initialize does nothing at those steps.
        if (PlayerGameplay.Instance.TutorialStep == 5)
        {
            Debug.Log("测试3");
            // Waits one frame before the final stage begins.
            yield return new WaitForEndOfFrame();
            
            // Translation keys for the five closing messages, shown in this order.
            String l_sIntro = "TUTO_END_00";
            String l_sModeAdventure = "TUTO_MODE_ADVENTURE";
            String l_sModeClassic = "TUTO_MODE_CLASSIC";
            String l_sWantedIntro = "TUTO_GOAL_00";
            String l_sWantedOutro = "TUTO_GOAL_01";
            
            yield return new WaitUntil(() => !GameStartScreen.Instance.gameObject.activeSelf);
            
            //Afficher le message
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor(l_sIntro), GuardExpression.Happy, true);
            
            yield return TutorialManager.WaitEndOfMessage();
            
            //Afficher le message
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor(l_sModeAdventure), GuardExpression.Pointing, true);
            // A wide highlight frame, 460 by 490, is placed over the adventure button under the
            // main canvas's Root child while its message is shown. It is killed before the next
            // message.
            Highlight l_fHighlight = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.HighlightWide).GetComponent<Highlight>();
            l_fHighlight.transform.SetParent(MainMenuScene.Instance.MainCanvas.transform.Find("Root"), false);
            l_fHighlight.transform.localScale = Vector3.one;
            l_fHighlight.transform.position = MainMenuScene.Instance.ButtonAdventures.transform.position;
            l_fHighlight.GetComponent<RectTransform>().sizeDelta = new Vector2(460f, 490f);
            
            yield return TutorialManager.WaitEndOfMessage();
            
            l_fHighlight.Kill();
            
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor(l_sModeClassic), GuardExpression.Pointing, true);
            // The same highlight setup is repeated for the classic button.
            l_fHighlight = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.HighlightWide).GetComponent<Highlight>();
            l_fHighlight.transform.SetParent(MainMenuScene.Instance.MainCanvas.transform.Find("Root"), false);
            l_fHighlight.transform.localScale = Vector3.one;
            l_fHighlight.transform.position = MainMenuScene.Instance.ButtonClassic.transform.position;
            l_fHighlight.GetComponent<RectTransform>().sizeDelta = new Vector2(460f, 490f);
            
            yield return TutorialManager.WaitEndOfMessage();
            
            l_fHighlight.Kill();
            
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor(l_sWantedIntro), GuardExpression.Neutral, true);
            // The wanted scroll is activated and then faded to full alpha over 0.3 s as its
            // message appears.
            SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Wanted_apparition_01");
            MainMenuScene.Instance.BigScroll.gameObject.SetActive(true);
            LeanTween.alphaCanvas(MainMenuScene.Instance.BigScroll, 1f, 0.3f).setEaseOutSine();
            
            yield return TutorialManager.WaitEndOfMessage();
            
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor(l_sWantedOutro), GuardExpression.Happy, true);

            yield return TutorialManager.WaitEndOfMessage();

            TutorialManager.HideTutoMessage();
            // Fades the scroll toward zero alpha, then deactivates it.
            LeanTween.alphaCanvas(MainMenuScene.Instance.BigScroll, 0f, 0.3f).setEaseOutSine();
            MainMenuScene.Instance.BigScroll.gameObject.SetActive(false);
            
            // int.MaxValue matches none of the checked steps, so later calls to Initialize do
            // nothing.
            PlayerGameplay.Instance.SetTutorialStep(int.MaxValue);
        }
    }

#endregion
}
