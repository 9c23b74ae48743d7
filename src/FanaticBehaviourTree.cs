/*
 * Builds and runs the boss behaviour tree: a sleep gate, a death branch and a combat branch, with
 * Update waking the sleep node by distance. The death branch plays a second dialogue, dissolves
 * the boss, drops the mask and opens a portal. The combat branch first offers the intro dialogue
 * when the player is near. When the player is visible, it faces them and chooses among three
 * abilities or moving in, depending on distance. Vanish drives a material dissolve coroutine that
 * ends by deactivating the boss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FanaticBehaviourTree : BehaviourTree
{
    [Header("Range Boss Settings")]
    public float wakeUpDistance = 5f;
    public float chaseSpeed = 2f;
    public float AttackRange = 15;
    
    [Header("Player Position")]
    public Transform player;

    [Header("Abilities")]
    public Ability[] abilities;
    
    [Header("Dialogue")]
    public DialogManager dialogManager;
    public Dialog dialogue;
    public Dialog dialogue2;
    
    [Header("Material Effect")]
    [SerializeField] private Material dissolveMaterial;
    [SerializeField] private float dissolveTime = 2f;
    [SerializeField] private GameStateManager gameStateManager;
    
    private SleepNode sleepNode;

    protected override void InitializeTree()
    {
        sleepNode = new SleepNode();
        
        Node vanish = new DissolveNode(this);
        // With the default AttackRange of 15, inRangeToAttack spans 0 to 15, outRangeToRunAway
        // uses 7.5 and outRangeToGotIn uses 15.
        Node inRangeToAttack = new InRangeNode(transform, player, 0f, AttackRange);
        Node outRangeToRunAway = new OutOfRangeNode(transform, player, AttackRange/2);
        Node outRangeToGotIn = new OutOfRangeNode(transform, player, AttackRange);
        Node goIn = new MoveTowardsPlayerNode(health, transform, player, chaseSpeed);
        Node canSeePlayer = new CanSeePlayerNode(transform, player, 20f);
        Node cantSeePlayer = new InverterNode(canSeePlayer);
        Node LookAtPlayer = new LookAtPlayerNode(transform, player);
        Node needToDialog = new InRangeNode(transform, player, 0f, 5f);
        // Abilities are indexed 0 to 2, so the array must hold at least three entries or tree
        // setup throws. The first two are both gated by inRangeToAttack, so their list order
        // decides which is tried first.
        Node castAbility1 = new AbilityNode(this,abilities[0], animator, abilities[0].PreAttackAnimationName, 0.5f);
        Node castAbility2 = new AbilityNode(this, abilities[1], animator, abilities[1].PreAttackAnimationName, 0.5f);
        Node castAbility3 = new AbilityNode(this, abilities[2], animator, abilities[2].PreAttackAnimationName, 0.5f);
        Node checkDeath = new CheckDeathNode(health);
        Node dropMask = new DropMask(mask, transform);
        Node startPortal = new SpawnPortalNode(portal);
        Node IniciaDialogo = new StartDialogueNode(dialogManager, dialogue);
        Node IniciaDialogo2 = new StartDialogueNode(dialogManager, dialogue2);

        // Order matters: sleep comes first, then the death branch ahead of combat, so a dead boss
        // is handled before any attack.
        rootNode = new SelectorNode(new List<Node>
        {
            sleepNode,
            new SequenceNode(new List<Node>
            {
                checkDeath,
                IniciaDialogo2,
                vanish,
                dropMask,
                startPortal,
            }),
            new SequenceNode(new List<Node>
            {
                new SelectorNode(new List<Node>
                {
                    new SequenceNode(new List<Node>
                    {
                        needToDialog,  
                        new ConditionalNode(IniciaDialogo, () => 
                        {
                            // While the intro dialogue is unfinished, this switches the game to
                            // Battle and returns true. Once it is finished it returns false, and
                            // Battle is not set again from here.
                            if (!dialogManager.isDialogueFinished)
                            {
                                gameStateManager.SetState(GameState.Battle);
                                return true;
                            }
                            return false;
                        })  
                    }),
                    new SequenceNode(new List<Node>
                    {
                        canSeePlayer,
                        LookAtPlayer,
                        new SelectorNode(new List<Node>
                        {   
                            new SequenceNode(new List<Node>
                            {
                                inRangeToAttack,
                                castAbility1
                            }),
                            new SequenceNode(new List<Node>
                            {
                                inRangeToAttack,
                                castAbility2
                            }),
                            new SequenceNode(new List<Node>
                            {
                                outRangeToGotIn,
                                castAbility3
                            }),
                            new SequenceNode(new List<Node>
                            {
                                outRangeToRunAway,
                                goIn
                            })
                        }),
                    }),
                    cantSeePlayer,
                })
            })
        });
    }

    protected override void Update()
    {
        // Waking is one-way: the flag is set once the player comes within wakeUpDistance and is
        // never cleared here. It is set before base.Update, so the same frame's tick already sees
        // it.
        if (Vector3.Distance(transform.position, player.position) <= wakeUpDistance)
        {
            sleepNode.SetShouldWakeUp(true);
        }
        base.Update();
    }

    private IEnumerator Dissolve()
    {
        float elapsedTime = 0f;
            
        while (elapsedTime < dissolveTime)
        {
            elapsedTime += Time.deltaTime;
            // Progress rises linearly from 0 to 1. With dissolveTime 2, after 0.5 seconds the
            // value is 0.25.
            float dissolveValue = Mathf.Lerp(0f, 1f, elapsedTime / dissolveTime);
            dissolveMaterial.SetFloat("_dissouveAmount", dissolveValue);
            // On the final step the boss is hidden and the material is reset to 0, so the material
            // starts undissolved on later use.
            if (elapsedTime >= dissolveTime)
            {
                gameObject.SetActive(false);
                dissolveMaterial.SetFloat("_dissouveAmount", 0f);
            }
            yield return null;
        }
    }
    
    public override void Vanish()
    {
        // Returns immediately; the dissolve runs over the following frames.
        StartCoroutine(Dissolve());            
    }
}
