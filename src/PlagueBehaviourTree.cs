/*
 * Builds and runs a boss behaviour tree. The boss sleeps until the player is within
 * wakeUpDistance, then plays an opening dialogue when the player is close, and otherwise chases
 * and uses melee or ranged abilities. When health reaches zero, a death sequence runs the death
 * dialogue, DropMask, the portal node and a dissolve. Update raises the sleep node's wake flag
 * before handing off to the base Update. Selector and sequence nodes restart from their first
 * child on every Execute, so a Running child is reached again by re-evaluating everything before
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlagueBehaviourTree : BehaviourTree
{
    public BossHealthManager lifeBar;
    public Transform player;
    public DialogManager dialogManager;
    public Dialog dialogue;
    public Dialog dialogue2;
    public float wakeUpDistance = 5f;
    public float chaseSpeed = 2f;
    public Ability[] abilities;

    [Header("Material Effect")]
    [SerializeField] float dissolveTime = 2f;
    [SerializeField] Material dissolveMaterial;
    [SerializeField] GameStateManager gameStateManager;
    SleepNode sleepNode;

    protected override void Start()
    {
        base.Start();
        lifeBar.SetMaxLife(health.maxHealth);
    }
    

    /// <summary>
    /// Node instances are shared between branches. distanceLittle guards both the dialogue and the
    /// melee sequence. sleepNode is kept in a field so Update can wake it.
    /// </summary>
    protected override void InitializeTree()
    {
        // Nodes
        sleepNode = new SleepNode();
        Node isDeadDissolve = new DissolveNode(this);
        Node wakeUpNode = new WakeUpNode(transform, player, wakeUpDistance);
        Node seePlayerNode = new CanSeePlayerNode(transform, player, 20f);

        Node chasePlayerNode = new MoveTowardsPlayerNode(health, transform, player, chaseSpeed);
        Node startDialogueNode = new StartDialogueNode(dialogManager, dialogue);
        Node invertVision = new InverterNode(seePlayerNode);
        Node lookPlayerNode = new LookAtPlayerNode(transform, player);


        // The melee sequence is tried first, then the ranged one. Chasing is the fallback when
        // both fail.
        Node distanceLittle = new InRangeNode(transform, player, 0f, 5f);
        Node distanceRanged = new InRangeNode(transform, player, 7f, 10f);
        // abilities must hold at least two entries (melee at 0, ranged at 1), or building the tree
        // throws IndexOutOfRangeException.
        Node meeleAbility = new AbilityNode(this, abilities[0], animator, abilities[0].PreAttackAnimationName, 1f);
        Node rangedAbility = new AbilityNode(this, abilities[1], animator, abilities[1].PreAttackAnimationName, 1f);

        Node isDeadNode = new IsDeadNode(health.CurrentLife, transform);
        Node checkDeathNode = new CheckDeathNode(health);
        Node startDeathDialogue = new StartDialogueNode(dialogManager, dialogue2);
        Node spawnPortal = new SpawnPortalNode(portal);
        Node dropMask = new DropMask(mask, transform);

        //transitions trigger
        List<Node> deadList = new List<Node> { checkDeathNode, startDeathDialogue, dropMask, spawnPortal, isDeadDissolve };
        // Steps run in list order and stop at the first Failure or Running result. The death
        // dialogue must finish before the mask, portal and dissolve steps are reached.
        Node diedSequence = new SequenceNode(deadList);
        
        

        // While the boss sleeps, sleepNode returns Running and nothing else ticks. On the waking
        // tick it succeeds and the rest is skipped. Afterwards it always fails, so the death check
        // comes before the awake branch each tick.
        List<Node> rootChildren = new List<Node>
        {
            sleepNode,
            new ConditionalNode(new OneShotNode(diedSequence), () => 
            {
                if (health.CurrentLife <= 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            })
            
        };
        List<Node> wakeUpChildren = new List<Node>
        {
            wakeUpNode
        };
        List<Node> patrolChildren = new List<Node>();
        List<Node> dialogueChild = new List<Node>();
        dialogueChild.Add(distanceLittle);
        dialogueChild.Add(new ConditionalNode(startDialogueNode, () => 
        { 
            // While the dialogue is unfinished and the player is close, the state is set to Battle
            // each tick. Once the dialogue is finished this returns false, so the selector falls
            // through to the chase branch.
            if (dialogManager.isDialogueFinished == false)
            {
                gameStateManager.SetState(GameState.Battle);
                return true;
            }
            else
            {
                return false;
            }
        }));

        patrolChildren.Add(new SequenceNode(dialogueChild));
        

        //chase player
        List<Node> chasingPlayerChildren = new List<Node>();
        chasingPlayerChildren.Add(seePlayerNode);
        chasingPlayerChildren.Add(lookPlayerNode);
        List<Node> chaseListAction = new List<Node>();
        List<Node> attackLittle = new List<Node>();
        attackLittle.Add(distanceLittle);
        attackLittle.Add(meeleAbility);
        chaseListAction.Add(new SequenceNode(attackLittle));
        List<Node> attackRanged = new List<Node>();
        attackRanged.Add(distanceRanged);
        attackRanged.Add(rangedAbility);
        chaseListAction.Add(new SequenceNode(attackRanged));
        chaseListAction.Add(chasePlayerNode);

        chasingPlayerChildren.Add(new SelectorNode(chaseListAction));

        patrolChildren.Add(new SequenceNode(chasingPlayerChildren));
        patrolChildren.Add(invertVision);

        wakeUpChildren.Add(new SelectorNode(patrolChildren));

        rootChildren.Add(new SequenceNode(wakeUpChildren));

        //root
        rootNode = new SelectorNode(rootChildren);
    }

    protected override void Update()
    {
        // The flag is only ever set to true, so once the player has come within range the sleep
        // node wakes on its next tick.
        if (Vector3.Distance(transform.position, player.position) <= wakeUpDistance)
        {
            sleepNode.SetShouldWakeUp(true);
        }
        base.Update();
    }


    /// <summary>
    /// Ramps the dissolve float from 0 to 1 over dissolveTime. With dissolveTime 2, one second in
    /// gives 0.5. On the last frame the object is deactivated, which in Unity stops this coroutine,
    /// and the float is reset to 0.
    /// </summary>
    IEnumerator Dissolve()
    {
        float elapsedTime = 0f;
        while (elapsedTime < dissolveTime)
        {
            elapsedTime += Time.deltaTime; // Use DeltaTime for smoother interpolation
            float lerpedDissolve = Mathf.Lerp(0f, 1, (elapsedTime / dissolveTime));
            dissolveMaterial.SetFloat("_dissouveAmount", lerpedDissolve);
            if (elapsedTime >= dissolveTime)
            {
                gameObject.SetActive(false);
                dissolveMaterial.SetFloat("_dissouveAmount", 0f);
            }
            yield return null;
        }
    }


    /// <summary>
    /// The GameObject must be active here, because Unity cannot start a coroutine on an inactive
    /// object.
    /// </summary>
    public override void Vanish()
    {
        StartCoroutine(Dissolve());
    }
}

/// <summary>
/// Acts as a one-way latch. It returns Running while asleep and Success on the first tick after the
/// flag is set. After that it always returns Failure, even if the flag is cleared.
/// </summary>
public class SleepNode : Node
{
    private bool shouldWakeUp = false;
    private bool hasWokenUp = false;
    public void SetShouldWakeUp(bool value)
    {
        shouldWakeUp = value;
    }

    public override NodeState Execute()
    {
        if (hasWokenUp)
        {
            return NodeState.Failure;
        }

        if (shouldWakeUp)
        {
            hasWokenUp = true;
            return NodeState.Success;
        }
        else
        {
            return NodeState.Running;
        }
    }
}

/// <summary>
/// Activates an existing GameObject instead of instantiating one. A null reference fails the node
/// and stops its sequence.
/// </summary>
public class SpawnPortalNode : Node
{
    public GameObject portalPrefab;
    public SpawnPortalNode(GameObject portalPrefab)
    {
        this.portalPrefab = portalPrefab;
    }
    public override NodeState Execute()
    {
        if (portalPrefab == null)
        {
            return NodeState.Failure;
        }

        portalPrefab.SetActive(true);
        return NodeState.Success;
    }
}

public class StartDeathDialogueNode : Node
{
    private DialogManager dialogManager;
    private Dialog dialogue;
    private bool dialogueStarted;

    public StartDeathDialogueNode(DialogManager dialogManager, Dialog dialogue)
    {
        this.dialogManager = dialogManager;
        this.dialogue = dialogue;
        dialogueStarted = false;
    }

    /// <summary>
    /// Starts the dialogue once, then returns Running until the manager reports it finished. If the
    /// manager or dialogue is missing, it fails without latching, so the start is retried next
    /// tick.
    /// </summary>
    public override NodeState Execute()
    {
        if (!dialogueStarted)
        {
            if (dialogManager != null && dialogue != null)
            {
                dialogManager.StartDialogue(dialogue);
                dialogueStarted = true;
            }
            else
            {
                return NodeState.Failure;
            }
        }


        if (dialogManager.isDialogueFinished)
        {
            return NodeState.Success;
        }
        else
        {
            return NodeState.Running;
        }
    }
}


public class StartDialogueNode : Node
{
    private DialogManager dialogManager;
    private Dialog dialogue;
    private GameStateManager gameState;
    private bool dialogueStarted;

    public StartDialogueNode(DialogManager dialogManager, Dialog dialogue)
    {
        this.dialogManager = dialogManager;
        this.dialogue = dialogue;
    }

    /// <summary>
    /// dialogueStarted defaults to false and is never reset, so each instance starts its dialogue
    /// at most once.
    /// </summary>
    public override NodeState Execute()
    {
        if (!dialogueStarted)
        {
            if (dialogManager != null && dialogue != null)
            {
                dialogManager.StartDialogue(dialogue);
                dialogueStarted = true;
            }
            else
            {
                return NodeState.Failure;
            }
        }


        if(dialogManager.isDialogueFinished)
        {
            return NodeState.Success;
        }
        else
        {
            return NodeState.Running;
        }
    }
}

public class WakeUpNode : Node
{
    private Transform bossTransform;
    private Transform playerTransform;
    private float wakeUpDistance;
    private bool hasWokenUp;

    public WakeUpNode(Transform boss, Transform player, float wakeUpDistance)
    {
        this.bossTransform = boss;
        this.playerTransform = player;
        this.wakeUpDistance = wakeUpDistance;
    }

    public override NodeState Execute()
    {
        // Check if the player is within the wake-up range; once awake, the boss stays awake
        if (hasWokenUp || Vector3.Distance(bossTransform.position, playerTransform.position) <= wakeUpDistance)
        {
            hasWokenUp = true;
            return NodeState.Success; // Boss should wake up
        }
        else
        {
            return NodeState.Failure; // Boss remains dormant
        }
    }
}

public class ConditionalNode : Node
{
    private Node child;
    private System.Func<bool> condition;

    public ConditionalNode(Node child, System.Func<bool> condition)
    {
        this.child = child;
        this.condition = condition;
    }

    public override NodeState Execute()
    {
        // The condition is checked every tick. When it is false, the child is not ticked, so a
        // Running child is left where it stopped.
        return condition() ? child.Execute() : NodeState.Failure;
    }
}

/// <summary>
/// BASE DO BEHAVIOUR TREE
/// Primeiro criar uma classe que fale que vai ser um comportamento e implementar o metodo base de execute (Fazendo a sequencia de execução)
/// Assim que for criado herde o geral de Node que contem seus estados de sucesso, falha e executando
/// </summary>
public abstract class Node
{
    protected NodeState state;

    public abstract NodeState Execute();
}

public class ParallelNode : Node
{
    private List<Node> children;
    private int successThreshold;

    public ParallelNode(List<Node> children, int successThreshold)
    {
        this.children = children;
        this.successThreshold = successThreshold;
    }

    /// <summary>
    /// Every child is ticked each call, with no early exit. For example, with 3 children and
    /// threshold 2, two successes give Success. Two failures (more than 3 - 2 = 1) give Failure.
    /// Anything else gives Running.
    /// </summary>
    public override NodeState Execute()
    {
        int successCount = 0;
        int failureCount = 0;

        foreach (Node child in children)
        {
            switch (child.Execute())
            {
                case NodeState.Success:
                    successCount++;
                    break;
                case NodeState.Failure:
                    failureCount++;
                    break;
                case NodeState.Running:
                    // Allow for a running state
                    break;
            }
        }

        // Evaluate if the success threshold is met or any child fails
        if (successCount >= successThreshold)
        {
            return NodeState.Success;
        }
        else if (failureCount > children.Count - successThreshold)
        {
            return NodeState.Failure;
        }
        else
        {
            return NodeState.Running;
        }
    }
}

public class SelectorNode : Node
{
    List<Node> children;
    public SelectorNode(List<Node> children)
    {
        this.children = children;
    }

    /// <summary>
    /// Returns at the first Success or Running child. An empty list, or all children failing, gives
    /// Failure.
    /// </summary>
    public override NodeState Execute()
    {
        foreach (Node node in children)
        {
            switch (node.Execute())
            {
                case NodeState.Success:
                    return NodeState.Success;
                case NodeState.Failure:
                    break;
                case NodeState.Running:
                    return NodeState.Running;
            }
        }

        return NodeState.Failure;
    }
}

public class SequenceNode : Node
{
    private List<Node> children = new List<Node>();
    public SequenceNode(List<Node> children)
    {
        this.children = children;
    }

    /// <summary>
    /// Stops at the first Failure or Running child. It succeeds only when every child succeeds,
    /// which includes an empty list.
    /// </summary>
    public override NodeState Execute()
    {
        foreach (Node node in children)
        {
            switch (node.Execute())
            {
                case NodeState.Success: break;
                case NodeState.Failure:
                    return NodeState.Failure;
                case NodeState.Running:
                    return NodeState.Running;
            }
        }

        return NodeState.Success;
    }
}
