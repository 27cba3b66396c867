/*
 * A two-queen boss that fights from a row of three enemy columns above a 3x3 board, where eight
 * outer cells are tinted blue or purple and the centre cell holds a button that flips the board
 * colour. Lasers, waves and thrown heads only hurt heroes while the attacking queen's colour
 * differs from the board colour, so the fight turns on m_isBoardBlue, which OnSwitch toggles,
 * against each queen's IsBlue. InitializeSceneInternal builds the tints, the queens and their
 * lasers, and BeforeStart reads those queens, so it needs that setup to have run first.
 * AttackSpecial3 sets m_phaseTwo and shows the second queen, after which most attacks use both
 * queens or pick one of them by colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIBossCemetery : BaseAI
{
    public AttackType LaserDamage;
    public AttackType WaveDamage;
    public AttackType HeadDamage;
    /// <summary>
    /// Percentage checked against Random.Range(1, 101), which returns 1 to 100; a value of 30
    /// passes on 30 of the 100 possible rolls.
    /// </summary>
    public int ChangeColorChances;
    public float DelayHeadDamage;
    public float HeadSpeed;
    public float TimeHeadless;
    public float DelayAnimWave;
    public AIAttackDefinition Attack;
    /// <summary>
    /// Invoked with the new board colour after each switch, and only if a listener is set.
    /// </summary>
    public Action<bool> OnColorChange;

    /// <summary>
    /// Queen 0 starts blue and visible, and queen 1 starts pink and hidden until phase two.
    /// </summary>
    private AIBossCemetery.QueenView[] m_queens = new AIBossCemetery.QueenView[2];
    /// <summary>
    /// Selects the queen that fires the phase-two colour bullet; AttackSpecial2 sets it and JumpToX
    /// flips it.
    /// </summary>
    private int m_queenDancingIndex;
    private bool m_isBoardBlue;
    private bool m_phaseTwo;
    private Color m_blueColor;
    private Color m_purpleColor;
    /// <summary>
    /// Holds one tint per board case except the centre case at index 4, so it has eight entries.
    /// </summary>
    private List<TwisterCase> m_coloredCases = new List<TwisterCase>();
    /// <summary>
    /// Keys 0 to 2 mark which enemy columns hold a queen; JumpTo keeps them in step with each
    /// queen's CurrentCell.
    /// </summary>
    private Dictionary<int, bool> m_enemyPlacement = new Dictionary<int, bool>();
    /// <summary>
    /// Local queen position for each column, with x at -0.25, 0 or 0.25 and the centre slightly
    /// lower.
    /// </summary>
    private Dictionary<int, Vector3> m_enemyPos = new Dictionary<int, Vector3>();
    private SwitchColorButtonBoardItem m_switchColorButton;
    private Material m_laserBlue;
    private Material m_laserPink;

    public AIBossCemetery(EnemyView enemy)
      : base(enemy)
    {
      // Parameters are read by fixed position, so the list needs at least eight entries; entries 0
      // and 1 each supply two values.
      List<FieldData> aiParams = enemy.Informations.AIParams;
      this.Attack = aiParams[0].AttackDefinition;
      this.ListActions = aiParams[1].ListSequenceActions;
      this.LaserDamage = aiParams[0].AttackTypeValue;
      this.WaveDamage = aiParams[1].AttackTypeValue;
      this.HeadDamage = aiParams[2].AttackTypeValue;
      this.ChangeColorChances = aiParams[3].IntValue;
      this.DelayHeadDamage = aiParams[4].FloatValue;
      this.HeadSpeed = aiParams[5].FloatValue;
      this.TimeHeadless = aiParams[6].FloatValue;
      this.DelayAnimWave = aiParams[7].FloatValue;
    }

    protected override void InitializeSceneInternal()
    {
      SpriteRenderer renderer = null;
      this.m_isBoardBlue = true;
      this.m_blueColor = new Color32(46, 221, byte.MaxValue, byte.MaxValue);
      this.m_purpleColor = new Color32(byte.MaxValue, 46, 248, byte.MaxValue);
      int index1 = 0;
      // index1 counts only tinted cells, so it lags index2 after the centre; board case 5 becomes
      // m_coloredCases[4].
      for (int index2 = 0; index2 < 9; ++index2)
      {
        if (index2 == 4)
        {
          this.m_switchColorButton = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.SwitchColorButton).GetComponent<SwitchColorButtonBoardItem>();
          this.m_switchColorButton.Initialize(MainGameplay.Instance.Board.Cases[index2], false);
          this.m_switchColorButton.OnSwitch = new Action(this.OnSwitch);
        }
        else
        {
          renderer = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TwisterColor).GetComponent<SpriteRenderer>();
          this.m_coloredCases.Add(new TwisterCase(MainGameplay.Instance.Board.Cases[index2], renderer));
          this.m_coloredCases[index1].Initialize();
          // Cases 0, 3 and 6 get their tint lowered to a local y of -0.51.
          if (index2 % 3 == 0)
            this.m_coloredCases[index1].Visual.gameObject.transform.SetLocalY(-0.51f);
          BaseAI.AddGameplayGameObject(renderer.gameObject);
          ++index1;
        }
      }
      // Paints every tint blue, because m_isBoardBlue was set to true above.
      this.SetBoardColor();
      this.m_queens[0] = new AIBossCemetery.QueenView(this.m_enemy.SpriteRenderer.transform.Find("VisualQueenOne").GetComponent<ActorViewStandAlone>(), true);
      this.m_queens[1] = new AIBossCemetery.QueenView(this.m_enemy.SpriteRenderer.transform.Find("VisualQueenTwo").GetComponent<ActorViewStandAlone>(), false);
      // Queen 0 starts in the centre column, while queen 1 keeps the default column 0.
      this.m_queens[0].CurrentCell = 1;
      this.m_queens[0].SetupLaser(ResourcesManager.Instance.Instantiate<LaserBeam>(ResourcesCollection.Fight, ResourcesFight.BossCemeteryQueenLaserBlue), this.GetDamage(this.LaserDamage, false));
      this.m_queens[1].SetupLaser(ResourcesManager.Instance.Instantiate<LaserBeam>(ResourcesCollection.Fight, ResourcesFight.BossCemeteryQueenLaserPink), this.GetDamage(this.LaserDamage, false));
      // The two materials are cached so SwitchQueenColor can give either laser the material of its
      // queen's new colour.
      this.m_laserBlue = this.m_queens[0].Laser.GetMaterial();
      this.m_laserPink = this.m_queens[1].Laser.GetMaterial();
      this.m_queens[1].Hide();
      // Matches queen 0's starting column 1.
      this.m_enemyPlacement.Add(0, false);
      this.m_enemyPlacement.Add(1, true);
      this.m_enemyPlacement.Add(2, false);
      this.m_enemyPos.Add(0, new Vector3(-0.25f, 0.25f, 0.0f));
      this.m_enemyPos.Add(1, new Vector3(0.0f, 0.2f, 0.0f));
      this.m_enemyPos.Add(2, new Vector3(0.25f, 0.25f, 0.0f));
    }

    public override void BeforeStart()
    {
      // This local list shadows the m_enemy field; it gathers the ColorModifier of both queens and
      // both cards, four in all, and hands them to the field's AddBodies.
      List<ColorModifier> m_enemy = new List<ColorModifier>();
      for (int index = 0; index < 2; ++index)
      {
        m_enemy.Add(this.m_queens[index].View.GetComponent<ColorModifier>());
        m_enemy.Add(this.m_queens[index].CardView.GetComponent<ColorModifier>());
      }
      this.m_enemy.AddBodies(m_enemy);
    }

    private void SetBoardColor()
    {
      foreach (TwisterCase coloredCase in this.m_coloredCases)
        coloredCase.Visual.color = !this.m_isBoardBlue ? this.m_purpleColor : this.m_blueColor;
    }

    protected override IEnumerator Start()
    {
      // m_cancelEarly is set before the action sequence starts running.
      this.m_cancelEarly = true;
      yield return this.PhaseAIBehavior(this.ListActions, 50, true);
    }

    protected override IEnumerator AnimationAttack1()
    {
      // In phase one queen 0 flips colour every time; in phase two this does nothing.
      if (!this.m_phaseTwo)
      {
        yield return this.SwitchQueenColor(this.m_queens[0], true);
      }
    }

    protected override IEnumerator AnimationAttack3()
    {
      if (!this.m_phaseTwo)
      {
        // Only rolls when queen 0 matches the board, which is the colour where its attacks do no
        // damage.
        if (this.m_queens[0].IsBlue == this.m_isBoardBlue && UnityEngine.Random.Range(1, 101) <= this.ChangeColorChances)
          yield return this.SwitchQueenColor(this.m_queens[0], true);
      }
    }

    protected IEnumerator SwitchQueenColor(AIBossCemetery.QueenView queen, bool anim = true)
    {
      SoundsManager.PlaySound("event:/SFX/Enemy/bossShadowQueen/SFX_BossShadowQueen_turn_01");
      queen.SwitchColor(anim);
      // The beam material follows the queen's new colour, so a pink queen always fires the pink
      // material.
      queen.Laser.SetMaterial(!queen.IsBlue ? this.m_laserPink : this.m_laserBlue);
      // Non-animated switches, used when entering phase two, return without waiting.
      if (anim)
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Runs when the centre button is pressed: it flips the board, drops the boss shield, recolours
    /// the tints and then notifies listeners.
    /// </summary>
    protected void OnSwitch()
    {
      AchievementsManager.Instance.ProgressTracker.IncrementQueenColorChangeCount();
      this.m_isBoardBlue = !this.m_isBoardBlue;
      this.m_enemy.HasShield = false;
      this.SetBoardColor();
      if (this.OnColorChange == null)
        return;
      this.OnColorChange(this.m_isBoardBlue);
    }

    protected override IEnumerator Attack1()
    {
      if (!this.m_phaseTwo)
      {
        // In phase one queen 0 fires; in phase two the queen chosen by m_queenDancingIndex fires.
        yield return this.CreateColorBullet(this.m_queens[0]);
      }
      else
      {
        yield return this.CreateColorBullet(this.m_queens[this.m_queenDancingIndex]);
      }
    }

    private IEnumerator CreateColorBullet(AIBossCemetery.QueenView queen)
    {
      queen.PlayAction("Attack");
      SoundsManager.PlaySound("event:/SFX/Enemy/bossShadowQueen/SFX_BossShadowQueen_attack_01");
      // The bullet appears 0.88 s into the attack animation, at the queen's position.
      yield return new WaitForSeconds(0.88f);
      BulletColor bulletColor = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, this.Attack.BulletResource).GetComponent<BulletColor>();
      bulletColor.transform.position = queen.View.transform.position;
      bulletColor.Speed = this.Attack.BulletSpeed;
      bulletColor.Damager.Damage = this.GetDamage(this.Attack.AttackValue, false);
      bulletColor.IsBlue = queen.IsBlue;
      bulletColor.Initialize(this, this.m_isBoardBlue);
    }

    protected override IEnumerator Attack2()
    {
      if (!this.m_phaseTwo)
      {
        yield return this.LaserAttack(this.m_queens[0]);
      }
      else
      {
        // Queen 0's laser runs as its own coroutine while this one waits on queen 1, so both beams
        // fire together and Attack2 ends when queen 1's beam stops.
        MainGameplay.Instance.StartCoroutine(this.LaserAttack(this.m_queens[0]));
        yield return this.LaserAttack(this.m_queens[1]);
      }
    }

    private IEnumerator LaserAttack(AIBossCemetery.QueenView queen)
    {
      queen.Laser.StartLaser();
      queen.SetState("LaserCycle");
      queen.PlayAction("Laser");
      yield return new WaitForSeconds(0.48f);
      // StopLaser runs separately and ends the beam after 2 s, which ends the loop below.
      MainGameplay.Instance.StartCoroutine(this.StopLaser(queen, 2f));
      BaseGameEvent.ShakeCameraLittle(0.2f);
      while (queen.Laser.IsShooting())
      {
        // Rechecked every frame, so pressing the switch mid-beam turns the beam's damage on or off
        // at once.
        queen.LaserCollider.enabled = this.m_isBoardBlue != queen.IsBlue;
        // The beam is drawn one unit straight down from its emitter.
        queen.Laser.DrawLaser(queen.Laser.transform.position, queen.Laser.transform.position + new Vector3(0.0f, -1f, 0.0f));
        yield return new WaitForEndOfFrame();
      }
    }

    protected IEnumerator StopLaser(AIBossCemetery.QueenView queen, float delay)
    {
      yield return new WaitForSeconds(delay);
      queen.LaserCollider.enabled = false;
      queen.Laser.StopLaser();
      queen.SetIdle();
    }

    protected override IEnumerator AttackSpecial1()
    {
      if (!this.m_phaseTwo)
      {
        yield return this.Wave(this.m_queens[0]);
      }
      else
      {
        // Picks queen 0 when it differs from the board, so its wave deals damage; otherwise queen
        // 1 is used.
        int index = this.m_queens[0].IsBlue != this.m_isBoardBlue ? 0 : 1;
        yield return this.Wave(this.m_queens[index]);
      }
    }

    private IEnumerator Wave(AIBossCemetery.QueenView queen)
    {
      queen.SetState("WaveCycle");
      yield return new WaitForSeconds(this.DelayAnimWave);
      GameObject gameObject = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BossWaveCemetery);
      gameObject.transform.position = new Vector3(0.0f, 2f, 0.0f);
      ActorViewStandAlone[] componentsInChildren = gameObject.GetComponentsInChildren<ActorViewStandAlone>();
      int index1 = 0;
      while (index1 < componentsInChildren.Length)
      {
        // Each wave part shows the attacking queen's colour, for example IdlePink.
        componentsInChildren[index1].SetState("Idle" + (!queen.IsBlue ? "Pink" : "Blue"));
        ++index1;
      }
      // The wave moves from y = 2 to y = -2 over 1.5 s.
      LeanTween.move(gameObject, new Vector3(0.0f, -2f, 0.0f), 1.5f);
      Collider2D bulletColider = gameObject.GetComponent<Collider2D>();
      BaseGameEvent.ShakeCameraBig(0.2f);
      yield return new WaitForSeconds(0.5f);
      List<HeroGroupView> groupViewList = new List<HeroGroupView>();
      // There are 25 ticks of 0.05 s, about 1.25 s, after a 0.5 s lead, so the wave is destroyed
      // about 0.25 s after its move ends.
      for (int index2 = 0; index2 < 25; ++index2)
      {
        // The colour test is repeated on every tick, so a switch during the wave stops or starts
        // its damage.
        if (this.m_isBoardBlue != queen.IsBlue)
        {
          foreach (BoardCase boardCase in MainGameplay.Instance.Board.Cases)
          {
            // groupViewList keeps each hero group from being hit more than once by the same wave.
            if (boardCase.Collider.bounds.Intersects(bulletColider.bounds) && boardCase.CurrentGroup != null && !groupViewList.Contains(boardCase.CurrentGroup))
            {
              groupViewList.Add(boardCase.CurrentGroup);
              boardCase.DoDamage(this.GetDamage(this.WaveDamage, false));
            }
          }
        }
        yield return new WaitForSeconds(0.05f);
      }
      UnityEngine.Object.Destroy(gameObject);
      queen.SetState("Idle");
    }

    protected override IEnumerator AnimationAttack2()
    {
      // Spawns three shield pieces, one per column, only when no shield is up; OnSwitch clears
      // HasShield, so the next call can spawn a new set.
      if (!this.m_enemy.HasShield)
      {
        this.m_enemy.HasShield = true;
        for (int index = 0; index < 3; ++index)
        {
          Vector3 enemyPo = this.m_enemyPos[index];
          Vector3 vector3 = new Vector3(enemyPo.x, 0.15f, 0.0f);
          ColorShield component = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.ColorShield).GetComponent<ColorShield>();
          component.Initialize(this, this.m_isBoardBlue);
          component.transform.position = vector3;
          component.View.SetFrame(index);
          // The centre piece gets a sorting offset of 20.
          if (index == 1)
            component.GetComponent<OrderInLayerRuntime>().Offset = 20;
        }
      }
      yield break;
    }

    protected override IEnumerator Attack3()
    {
      // Both queens throw their heads, including the hidden queen 1 in phase one.
      List<BulletHeadColor> bullets = new List<BulletHeadColor>();
      for (int index = 0; index < 2; ++index)
      {
        this.m_queens[index].SetState("IdleHeadless");
        this.m_queens[index].PlayAction("Throw");
      }
      yield return new WaitForSeconds(0.8f);
      for (int index = 0; index < 2; ++index)
      {
        // Marking the chosen case Reserved keeps the second head off the first head's case; all
        // reservations are cleared once both heads are placed.
        BoardCase freeCase = MainGameplay.Instance.Board.GetFreeCase();
        bullets.Add(this.CreateHead(this.m_queens[index], freeCase));
        // Damage updates stay off while the heads drop 1 unit over 0.2 s onto their cases.
        bullets[index].Damager.CanUpdate = false;
        Vector3 position = freeCase.transform.position;
        bullets[index].transform.position = position + new Vector3(0.0f, 1f, 0.0f);
        LeanTween.moveY(bullets[index].gameObject, position.y, 0.2f).setEaseInSine();
        BaseGameEvent.ShakeCameraLittle(0.2f);
        freeCase.Reserved = true;
      }
      foreach (BoardCase boardCase in MainGameplay.Instance.Board.Cases)
        boardCase.Reserved = false;
      yield return new WaitForSeconds(0.2f);
      foreach (BulletHeadColor bulletHeadColor in bullets)
      {
        bulletHeadColor.SetColorVisual();
        // Colour is checked once at landing: only heads that differ from the board move and stay
        // active, for TimeHeadless seconds, and then all heads are destroyed.
        if (bulletHeadColor.IsBlue != this.m_isBoardBlue)
          bulletHeadColor.StartMoving();
        bulletHeadColor.SetActive(bulletHeadColor.IsBlue != this.m_isBoardBlue);
      }
      yield return new WaitForSeconds(this.TimeHeadless);
      for (int index = bullets.Count - 1; index >= 0; --index)
      {
        UnityEngine.Object.Destroy(bullets[index].gameObject);
        bullets.RemoveAt(index);
      }
      for (int index = 0; index < 2; ++index)
      {
        this.m_queens[index].SetState("Idle");
        this.m_queens[index].PlayAction("ThrowReverse");
      }
    }

    private BulletHeadColor CreateHead(AIBossCemetery.QueenView queen, BoardCase boardCase)
    {
      BulletHeadColor component = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BulletHeadColor).GetComponent<BulletHeadColor>();
      // The head deals HeadDamage, repeating every DelayHeadDamage seconds, moves at HeadSpeed and
      // takes the throwing queen's colour.
      component.SetDamage(this.GetDamage(this.HeadDamage, false));
      component.Speed = this.HeadSpeed;
      component.Damager.DamageInterval = this.DelayHeadDamage;
      component.SetCase(boardCase);
      component.transform.position = boardCase.transform.position;
      component.Initialize(this, queen.IsBlue);
      return component;
    }

    protected override IEnumerator AttackSpecial3()
    {
      // If queen 0 is pink, queen 1, which starts pink, turns blue without animation so the two
      // queens enter phase two with opposite colours.
      this.m_phaseTwo = true;
      if (!this.m_queens[0].IsBlue)
        yield return this.SwitchQueenColor(this.m_queens[1], false);
      this.m_queens[1].SetIdle();
      this.m_queens[1].Show();
      // Queen 1 lands on the end column away from queen 0; from the centre it goes to 0 or 2 at
      // random, because Random.Range(0, 2) returns 0 or 1.
      int newCell = 0;
      if (this.m_queens[0].CurrentCell == 0)
        newCell = 2;
      else if (this.m_queens[0].CurrentCell == 2)
        newCell = 0;
      else if (UnityEngine.Random.Range(0, 2) > 0)
        newCell = 2;
      yield return this.JumpTo(this.m_queens[1], newCell);
    }

    protected override IEnumerator AttackSpecial2()
    {
      // Stores the queen that matches the board; JumpToX then flips the index, so the other queen
      // moves and later fires Attack1.
      this.m_queenDancingIndex = this.m_queens[0].IsBlue == this.m_isBoardBlue ? 0 : 1;
      yield break;
    }

    protected override IEnumerator JumpToX(int x, float jumpDuration = 0.25f)
    {
      // The x and jumpDuration arguments are ignored; the chosen queen goes to the free column.
      this.m_queenDancingIndex = this.m_queenDancingIndex != 0 ? 0 : 1;
      yield return this.JumpTo(this.m_queens[this.m_queenDancingIndex], this.GetFreeCase());
    }

    protected override IEnumerator JumpToXRandom()
    {
      // The free column is read before either queen moves; in phase two queen 1 then takes queen
      // 0's old column, so the queens swap places with the free column.
      int freeCase = this.GetFreeCase();
      int currentCell = this.m_queens[0].CurrentCell;
      MainGameplay.Instance.StartCoroutine(this.JumpTo(this.m_queens[0], freeCase));
      if (this.m_phaseTwo)
        yield return this.JumpTo(this.m_queens[1], currentCell);
    }

    protected override IEnumerator JumpToHero(float jumpDuration = 0.25f, bool target = false)
    {
      List<int> intList = new List<int>();
      // A random hero group's column X picks the target column, and X must be 0 to 2 because it
      // keys m_enemyPos; with no heroes queen 0 goes to the centre.
      foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        intList.Add(playerGroup.GetCase().X);
      if (intList.Count != 0)
        yield return this.JumpTo(this.m_queens[0], intList[UnityEngine.Random.Range(0, intList.Count)]);
      else
        yield return this.JumpTo(this.m_queens[0], 1);
    }

    /// <summary>
    /// Returns the lowest column held by neither queen; in phase one the hidden queen 1 still
    /// counts as column 0, so with queen 0 in the centre this returns 2. The two queens can block
    /// at most two of the three columns, so -1 is never returned.
    /// </summary>
    private int GetFreeCase()
    {
      for (int index = 0; index < 3; ++index)
      {
        if (this.m_queens[0].CurrentCell != index && this.m_queens[1].CurrentCell != index)
          return index;
      }
      return -1;
    }

    /// <summary>
    /// Finishes at once while the tweens play: a hop to 0.05 above the target y over 0.15 s, a 0.1
    /// s settle, and a 0.25 s slide in x.
    /// </summary>
    private IEnumerator JumpTo(AIBossCemetery.QueenView queen, int newCell)
    {
      SoundsManager.PlaySound("event:/SFX/Enemy/bossShadowQueen/SFX_BossShadowQueen_move_01");
      queen.PlayAction("Slide");
      // The old column is cleared before CurrentCell changes, so only the new column stays marked.
      this.m_enemyPlacement[queen.CurrentCell] = false;
      queen.CurrentCell = newCell;
      this.m_enemyPlacement[queen.CurrentCell] = true;
      Vector3 vector3 = this.m_enemyPos[newCell];
      LeanTween.moveY(queen.View.gameObject, vector3.y + 0.05f, 0.15f);
      LeanTween.moveY(queen.View.gameObject, vector3.y, 0.1f).setDelay(0.15f);
      LeanTween.moveX(queen.View.gameObject, vector3.x, 0.25f);
      yield break;
    }

    /// <summary>
    /// Drives a queen actor and its child Card actor together, adding a Blue or Pink suffix to each
    /// state and action name.
    /// </summary>
    public class QueenView
    {
      public int CurrentCell;
      public bool IsBlue;
      public bool IsHeadless;
      public ActorViewStandAlone View;
      public ActorViewStandAlone CardView;
      public LaserBeam Laser;
      public BoxCollider2D LaserCollider;

      public QueenView(ActorViewStandAlone view, bool isBlue)
      {
        this.View = view;
        this.IsBlue = isBlue;
        this.CardView = this.View.transform.Find("Card").GetComponent<ActorViewStandAlone>();
      }

      internal void SetIdle()
      {
        // A headless blue queen, for example, gets the state IdleHeadlessBlue.
        string state = "Idle";
        if (this.IsHeadless)
          state += "Headless";
        state += this.ColorSuffix(this.IsBlue);
        this.View.SetState(state);
        this.CardView.SetState(state);
      }

      internal void PlayAction(string state)
      {
        state += this.ColorSuffix(this.IsBlue);
        this.View.PlayAction(state, false);
        this.CardView.PlayAction(state, false);
      }

      internal void SetState(string state)
      {
        state += this.ColorSuffix(this.IsBlue);
        this.View.SetState(state);
        this.CardView.SetState(state);
      }

      internal void SwitchColor(bool anim = true)
      {
        this.IsBlue = !this.IsBlue;
        this.SetIdle();
        if (!anim)
          return;
        // After the flip, !IsBlue is the old colour, so a blue queen turning pink plays
        // SwitchColorBlueToPink.
        this.View.PlayAction("SwitchColor" + this.ColorSuffix(!this.IsBlue) + "To" + this.ColorSuffix(this.IsBlue), false);
        this.CardView.PlayAction("SwitchColor" + this.ColorSuffix(!this.IsBlue) + "To" + this.ColorSuffix(this.IsBlue), false);
      }

      internal void SetupLaser(LaserBeam laser, int damage)
      {
        this.Laser = laser;
        // The laser's damage is set on its MagicBarrier, and the beam is placed at the queen's
        // LaserBeamPosition child with no offset; its collider stays off until LaserAttack turns
        // it on.
        this.Laser.GetComponent<MagicBarrier>().Damage = damage;
        laser.transform.parent = this.View.transform.Find("LaserBeamPosition").transform;
        laser.transform.localPosition = Vector3.zero;
        this.LaserCollider = this.Laser.GetComponent<BoxCollider2D>();
        this.LaserCollider.enabled = false;
      }

      internal string ColorSuffix(bool isBlue) => isBlue ? "Blue" : "Pink";

      internal void Hide() => this.View.gameObject.SetActive(false);

      internal void Show() => this.View.gameObject.SetActive(true);
    }
}
