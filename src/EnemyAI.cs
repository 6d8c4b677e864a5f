/*
 * Drives a computer-controlled opponent with three behaviour trees evaluated each frame: a
 * strategy tree that picks defence or attack, a chase tree that moves or stops and then attacks,
 * and an item tree that may use a goal blocker. Start finds the target player and components and
 * subscribes to goal events. A coroutine then waits a frame, sets the Spine skin and calls InitAI,
 * which picks a level from the character's level and the player's trophies, fetches a tuned preset
 * and builds the trees. The static status and error values carry difficulty from one match to the
 * next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

public enum LevelOfAI
{
    Hard,
    Medium,
    Easy
}



public class EnemyAI : NetworkBehaviour
{
    public List<int> defuclty = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
    public Vector2 attackRange;
    internal bool isActive;

    [SerializeField] private float avoidJumpRange;
    [SerializeField] private float avoidMoveRange;

    [SerializeField] private float jumpRange;
    [SerializeField] private float doubleJumpRange;

    /// <summary>
    /// Target to follow
    /// </summary>
    public Transform playerTransform;
    public Transform ballTransform;

    #region basicValues

    private Movement movement;

    #endregion


    #region TopNodes

    private Node _strategyTopNode;
    private Node _chaseTopNode;
    private Node _useGoalBlockerTopNode;

    #endregion

    #region GeneralValues

    public Transform treeTarget;
    [SerializeField] private Transform defPosition;
    [HideInInspector]
    public bool forceDef;

    [HideInInspector]
    public Character myCharacter;
    public CreatAIScriptableCharacter aiScriptableCharacterData;
    #endregion

    #region Private Values

    private SkeletonMecanim _playerSkeleton;
    
    private CreatCharacterUpdateData level;

    private CharacterAIPresetScriptableObject aiConfig;

    #endregion

    #region Goal Blocker Values

    internal int goalBlockerNumbers = 2;
    internal bool isGoalBlockerUsed = true;

    #endregion

    private ScoreBoard scoreboard;
    internal bool inDefenceMode;
    internal ItemController itemController;

    #region StrategyValues
    internal int goalDifference;
    internal int time = 120;
    internal ScoreBoard scoreBoard;

    #endregion

    /// <summary>
    /// Shared by all instances and kept between matches; the preset list reads both values to move
    /// the error up or down. A lastError of -1 means no match has set it yet.
    /// </summary>
    public static AIPresetsScriptableObject.LastGameStatus lastGameStatus = AIPresetsScriptableObject.LastGameStatus.Draw;
    public static float lastError = -1;

    void Start()
    {
       myCharacter = GetComponent<Character>();

        // set player target to the owner's player
        if (playerTransform == null)
        {
            // Falls back to the player object of the client that owns this network object, which
            // requires NetworkManager to be running and that client to be connected.
            playerTransform = NetworkManager.Singleton.ConnectedClients[OwnerClientId].PlayerObject.GetComponent<NetworkPlayerRepresenter>().playerGameObject.transform;
        }

        attackRange = myCharacter.characterScriptableCharacterData.range;
        treeTarget = ballTransform;
        movement = GetComponent<Movement>();

        //defence logic
        ScoreManager.OnGoal.AddListener((int side) =>
        {
            // Runs on each goal: leaves defence mode, recomputes the left-minus-right goal
            // difference and allows the goal blocker again.
            inDefenceMode = false;
            var leftScore = ScoreManager.instance.leftScore;
            var rightScore = ScoreManager.instance.rightScore;
            goalDifference = leftScore - rightScore;
            isGoalBlockerUsed = false;
        });

        // Passing true includes inactive objects, so the controller is found even while it is
        // hidden.
        itemController = FindObjectOfType<ItemController>(true);

        scoreBoard = FindObjectOfType<ScoreBoard>();

        StartCoroutine(InitCharacterSkin());
    }

    IEnumerator InitCharacterSkin()
    {
        // Waiting until the end of the frame lets other components' Start methods run first;
        // InitAI follows, so the trees are built only after this delay.
        yield return new WaitForEndOfFrame();

        _playerSkeleton = GetComponent<SkeletonMecanim>();

        if(SceneManager.GetActiveScene().name== "GamePlayTutorial")
        {
            // The tutorial scene uses a fixed skin instead of the opponent data held by
            // GameManager.
            _playerSkeleton.initialSkinName = "ch-0";
            _playerSkeleton.Initialize(true);
        }
        else
        {
            _playerSkeleton.skeletonDataAsset = GameManager.instance.opponentCharacter.characterAsset;
            _playerSkeleton.initialSkinName = GameManager.instance.OpponentSkinDetails.mainSkinKey;
            _playerSkeleton.Initialize(true);
        }


        InitAI();
    }
    /// <summary>
    /// Rebuilds all three trees from the current aiConfig and ranges, so aiConfig must be assigned
    /// before this is called.
    /// </summary>
    public void UpdateTreesNodesValues()
    {
        ConstructStrategyBehaviorTree();
        ConstructChaseBehaviorTree();
        ConstructUseItemsBehaviourTree();

        var playerCharacter = playerTransform.GetComponent<BasicCharacter>();
        var selfCharacter = GetComponent<BasicCharacter>();
    }

    internal void InitAI()
    {
        // The order matters: the level selects the preset, and the preset supplies the values that
        // the tree constructors read.
        var aiCharacterLevel = GameManager.instance.playerPrefsManager.GetCharacterLevel(myCharacter.characterScriptableCharacterData.characterNickName);
        level = GetLevel(aiCharacterLevel);

        aiConfig = GameManager.instance.aIPresets.GetAIPresetDueToLevel(level.level);

        // Replaces the range set in Start with the AI character data's range before the chase tree
        // reads it.
        attackRange = aiScriptableCharacterData.range;
        UpdateTreesNodesValues();

        //if is mirror match
        if (!SceneManager.GetActiveScene().name.Equals("GamePlayTutorial") && GameManager.instance.OpponentSkinDetails.skinName == GameManager.instance.playerSkinDetails.skinName)
        {
            // When both sides use the same skin, the AI switches to the alternative skin key so
            // the two characters look different.
            var myAltSkin = GameManager.instance.OpponentSkinDetails.alternativeSkinKey;
            _playerSkeleton.initialSkinName = myAltSkin;
            _playerSkeleton.skeleton.SetSkin(myAltSkin);
        }
    }

    /// <summary>
    /// Averages the character's level with the value of the highest-trophy mod whose bound does not
    /// exceed the player's trophies, using 1 when no mod qualifies. Example: level 4, 350 trophies,
    /// mods at 0 and 300 with values 2 and 5 gives mod value 5, then (4+5)/2 = 4.5, and
    /// Mathf.RoundToInt rounds that half to the even number 4. FirstOrDefault returns null when no
    /// level matches.
    /// </summary>
    private CreatCharacterUpdateData GetLevel(int playerLevel)
    {

        int playerTrophies = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy, 0);

        AIMod mod = GameManager.instance.aIPresets.mods.Where(c => c.trophy <= playerTrophies).OrderByDescending(c => c.trophy).FirstOrDefault();
        var modValue = mod != null ? mod.value : 1;
        var aiLevel = (playerLevel + modValue) / 2f;

        if (aiLevel % 1 != 0)
            aiLevel = Mathf.RoundToInt(aiLevel);

        
        return myCharacter.characterScriptableCharacterData.Levels.FirstOrDefault(c => c.level == (int)aiLevel);
    }

    #region Strategies Trees

    #region BuildBehavoirTree

    /// <summary>
    /// Item tree: the goal blocker is used only when the check node succeeds; the selector has one
    /// child, so it passes that result straight on.
    /// </summary>
    private void ConstructUseItemsBehaviourTree()
    {
        CheckGoalBlockerNode checkGoalBlockerNode = new CheckGoalBlockerNode(this, aiConfig.useItemProbability, 2, aiConfig.useItemLag, scoreBoard);
        UseGoalBlockerNode useGoalBlockerNode = new UseGoalBlockerNode(this);
        Sequence goalBlockerSequence = new Sequence(new List<Node> { checkGoalBlockerNode, useGoalBlockerNode });
        _useGoalBlockerTopNode = new Selector(new List<Node> { goalBlockerSequence });
    }


    /// <summary>
    /// Strategy tree: defence runs only when the percentage check and then the defence check both
    /// pass; otherwise the selector falls through to attacking the ball.
    /// </summary>
    private void ConstructStrategyBehaviorTree()
    {
        StrAttackNode strAttackNode = new StrAttackNode(this, ballTransform);
        DefNode defNode = new DefNode(this, defPosition);
        CheckDefNode checkdefNode = new CheckDefNode(playerTransform, ballTransform, transform, avoidJumpRange, aiConfig.defenceErrorPercentage);
        CheckStrDefencePercentage checkStrDefencePercentage = new CheckStrDefencePercentage(transform.GetComponent<EnemyAI>(), aiConfig.defenceModePercentage, aiConfig.defenceCooldown);
        Sequence defenceSequence = new Sequence(new List<Node> { checkStrDefencePercentage, checkdefNode, defNode });
        _strategyTopNode = new Selector(new List<Node> { defenceSequence, strAttackNode });
    }

    private void ConstructChaseBehaviorTree()
    {
        RangeNode rangeNodeAttack = new RangeNode(attackRange.magnitude, aiConfig.avoidMoveRange, this, RangeNode.Axies.None, RangeNode.Target.Ball, ballTransform);
        AttackNode attackNode = new AttackNode(movement, this, aiConfig.attackCooldown, aiConfig.attackErrorPercentage, aiConfig.defenceCooldown, aiConfig.defenceErrorPercentage);

        RangeNode jumpRangeNode = new RangeNode(aiConfig.jumpRange, aiConfig.avoidJumpRange, this, RangeNode.Axies.Y, RangeNode.Target.TreeTarget, ballTransform);
        RangeNode doubleJumpRangeNode = new RangeNode(aiConfig.doubleJumpRange, aiConfig.avoidJumpRange, this, RangeNode.Axies.Y, RangeNode.Target.TreeTarget, ballTransform);

        CheckStop checkStopNode = new CheckStop(this, aiConfig.avoidMoveRange, defPosition);
        StopNode stopNode = new StopNode(movement);
        CheckRight checkRightNode = new CheckRight(this, aiConfig.avoidMoveRange);
        MoveNode moveNode_Right = new MoveNode(movement, 1);
        MoveNode moveNode_Left = new MoveNode(movement, -1);

        Sequence stopSequence = new Sequence(new List<Node> { checkStopNode, stopNode });
        Sequence moveSequence = new Sequence(new List<Node> { checkRightNode, moveNode_Right });
        // Tried in order: stop if CheckStop passes, move right if CheckRight passes, otherwise
        // move left.
        Selector moveSelector = new Selector(new List<Node> { stopSequence, moveSequence, moveNode_Left });

        Sequence attackSequence = new Sequence(new List<Node> { rangeNodeAttack, attackNode });
        // Each tick moves (or stops) and then attacks when the ball is in range.
        _chaseTopNode = new Sequence(new List<Node> { moveSelector, attackSequence });
    }


    #endregion

    #endregion

    void Update()
    {
        // Until isActive is set, the AI is held still every frame and no tree runs.
        if (!isActive)
        {
            movement.StopMove();
            return;
        }

        if (myCharacter.Stun)
            return;
        
        // Each frame without stun evaluates all three trees in this order, and each tree receives
        // its own top node as the argument.
        _strategyTopNode.Evaluate(_strategyTopNode);
        _chaseTopNode.Evaluate(_chaseTopNode);
        _useGoalBlockerTopNode.Evaluate(_useGoalBlockerTopNode);
    }
}
