/*
 * Central component of one animal, tying together its behavior tree, animation controller,
 * attribute data and NavMeshAgent. Setup runs InitSetCom, which loads configuration, registers
 * with AnimalMonitor and hooks the species character into alert increases, and then
 * EnableBehaviorTree, which turns on navigation and starts the tree. Hits, noise and death come in
 * through public methods that update AnimalState, forward to AnimalAttribute and broadcast to
 * LevelEventCenter. AnimalAiEventType messages reach subscribers through OnReceivedEventEvent.
 */
using UnityEngine;
using UnityEngine.AI;
using Sirenix.OdinInspector;
using BehaviorDesigner.Runtime;

public class AnimalAi : MonoBehaviour {

    [LabelText("属性配置ID")]
    [GUIColor(0, 1, 0, 1)]
    public int AttributeId = 101;


    [LabelText("关卡目标")]
    [GUIColor(0, 1, 0, 1)]
    public bool IsLevelTarget = false;
    [LabelText("击杀镜头")]
    [GUIColor(0, 1, 0, 1)]
    public bool HaveKillShot = false;
    [LabelText("伤害统计")]
    [GUIColor(0, 1, 0, 1)]
    [ShowInInspector,ReadOnly]
    DamageMeters _damageMeters;


    /// <summary>
    /// Multicast delegate filled through RegisterSubscribeRecevieEvent and fired by
    /// SendAnimalAiEvent.
    /// </summary>
    public ReceiveEventHandle OnReceivedEventEvent;
    private string Name;

    public event VoidHandle OnDieEvent;

    public AnimalType AnimalType;
    public AnimalState AnimalState;

    public BehaviorTree BehaviorTree;
    public AnimalAnimController AnimController;
    public AnimalAttribute Attribute;
    public NavMeshAgent NavAgent;
    AnimalCharacter _animalCharacter;
    [ListDrawerSettings(Expanded = true)]
    [LabelText("渲染器")]
    public SkinnedMeshRenderer[] MeshRenderers;


    /// <summary>
    /// Built lazily on first access from AnimalType. Only Deer creates a character; for Bear or any
    /// other type this stays null, and callers skip the character's part.
    /// </summary>
    public AnimalCharacter AnimalCharacter
    {
        get
        {
            // While the result is null, the switch runs again on every access, so an animal with
            // no character is checked each time.
            if (_animalCharacter == null)
            {
                switch (AnimalType)
                {
                    case AnimalType.Deer:
                        _animalCharacter = new Deer(this);
                        break;
                    case AnimalType.Bear:
                        
                        break;
                }
            }
            return _animalCharacter;
        }

    }

    /// <summary>
    /// Tilts the animal to match the ground below it, and if the ray hits nothing the rotation is
    /// left unchanged.
    /// </summary>
    public void AttachGround()
    {
        RaycastHit hit;

        if (Physics.Raycast(transform.position, Vector3.down, out hit))
        {
            Vector3 normal;

            if (hit.transform.CompareTag("Mountain"))
            {
                normal = hit.normal;
                // Removing the normal's component along the right axis keeps the up vector in the
                // forward-up plane, so the body pitches on slopes but never rolls sideways.
                normal = Vector3.ProjectOnPlane(normal, -transform.right);
            }
            else
            {
                normal = Vector3.up;
            }

            transform.rotation = Quaternion.LookRotation(transform.forward, normal);
        }
    }

    /// <summary>
    /// Must run before EnableBehaviorTree. It throws if AttributeId has no configuration; an animal
    /// with no AnimalCharacter gets no alert subscription.
    /// </summary>
    public void InitSetCom()
    {

        var attributeConfig = UtilsTools.FindAnimalAttributeContent(AttributeId);
        Name = LanguageManager.Instance.GetValue(attributeConfig.NameId);
        transform.localScale = Vector3.one * attributeConfig.Size;

        Attribute.LoadConfig(attributeConfig);
        // Registration is what lets this animal receive shooting noise and count toward the
        // monitor's maximum alert.
        BaseSinglton<AnimalMonitor>.Instance.JoinToMonitor(this);

        if (AnimalCharacter != null)
        {
            // OnAnimalDie undoes this with the same cached character, so the delegate it removes
            // matches this one.
            Attribute.OnAlertAddEvent += AnimalCharacter.WhenAlertAdd;
        }

        _damageMeters = new DamageMeters();
    }


    [Button("开启行为树",ButtonSizes.Large)]
    public void EnableBehaviorTree()
    {
        // Navigation is switched on before the tree starts, so the agent is already enabled when
        // tree tasks run.
        EnableNav();
        AnimController.InitSetCom();
        BehaviorTree.EnableBehavior();
    }

    [ContextMenu("初始化组件")]
    public void InitInEditor()
    {
        BehaviorTree = transform.GetComponent<BehaviorTree>();
        AnimController = transform.GetComponent<AnimalAnimController>();
        Attribute = transform.GetComponent<AnimalAttribute>();
        NavAgent = transform.GetComponent<NavMeshAgent>();
        MeshRenderers = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
    }

    public void ChangeAnimalState(AnimalState state)
    {
        if (state != AnimalState)
        {
            AnimalState = state;
        }
    }


    public void RegisterSubscribeRecevieEvent(ReceiveEventHandle handle)
    {
        OnReceivedEventEvent += handle;
    }

    public void RemoveSubscribe(ReceiveEventHandle handle)
    {
        OnReceivedEventEvent -= handle;
    }

    public void SendAnimalAiEvent(AnimalAiEventType eventType)
    {
        if (OnReceivedEventEvent != null)
        {
            OnReceivedEventEvent(eventType);
        }
    }


    [Button("受到惊吓", ButtonSizes.Large)]
    public void AnimalScareBehavior()
    {

        // Only General and Vigilant become Scare, and any other state such as Die is left alone,
        // so the level scare event fires once per transition.
        switch (AnimalState)
        {
            case AnimalState.General:
            case AnimalState.Vigilant:
                ChangeAnimalState(AnimalState.Scare);
                BaseSinglton<LevelEventCenter>.Instance.SendOnAnimalScareEvent(this);
                break;
        }
    }

    [Button("受到警觉", ButtonSizes.Large)]
    public void AnimalVigilanceBehavior()
    {
        SendAnimalAiEvent(AnimalAiEventType.Vigilance);
    }


    [Button("受击行为", ButtonSizes.Large)]
    public void AnimalBeHitBehavior(Transform attacker)
    {
        if (AnimalState == AnimalState.Die)
        {
            return;
        }

        // Called before AddEvent on the same clip, so earlier registrations are cleared before
        // this hit's callback is added.
        AnimController.EventLoader.RemoveClipEvent(AnimController.GetAnimationClip(AnimalClipName.BeHit));

        AnimController.EventLoader.AddEvent(AnimController.GetAnimationClip(AnimalClipName.BeHit), 1, () => { SendAnimalAiEvent(AnimalAiEventType.EndBeHit); });
        AnimController.BeHit();
        // StartBeHit is sent right after the animation is triggered, and EndBeHit follows later
        // from the clip event.
        SendAnimalAiEvent(AnimalAiEventType.StartBeHit);
    }

    [Button("死亡行为", ButtonSizes.Large)]
    public void AnimalDieBehavior()
    {
        if (AnimalState == AnimalState.Die)
        {
            return;
        }

        // Only the state changes here, and the death broadcast and alert reset come later in
        // OnAnimalDie.
        ChangeAnimalState(AnimalState.Die);
    }


    [Button("受伤行为", ButtonSizes.Large)]
    public void AnimalInjuredBehavior()
    {
        // General, Vigilant and Scare become BeInjured, while other states, including Die, stay
        // unchanged.
        switch (AnimalState)
        {

            case AnimalState.General:
            case AnimalState.Vigilant:
            case AnimalState.Scare:
                ChangeAnimalState(AnimalState.BeInjured);
                break;

        }
    }

    public void BeHit(AnimalPartsType partsType, float damage, Transform attacker)
    {
        // HP is cut before the level event and the character's reaction are sent.
        Attribute.CutHp(partsType, damage);
        BaseSinglton<LevelEventCenter>.Instance.SendOnAnimalBeHitEvent(this, attacker);
        if (AnimalCharacter != null)
        {
            AnimalCharacter.BeHit(partsType, damage, attacker);
        }
    }




    public Vector3 NavDestination
    {
        get
        {
            return NavAgent.destination;
        }
    }

    public Vector3 NavNextPosition
    {
        get
        {
            return NavAgent.nextPosition;
        }
    }

    public bool HasNavPath
    {
        get
        {
            return NavAgent.hasPath;
        }
    }

    public void SetDestination(Vector3 pos)
    {
        NavAgent.SetDestination(pos);
    }

    public void SetNavSpeed(float speed)
    {
        NavAgent.speed = speed;
    }

    public void NavMoving()
    {
        NavAgent.isStopped = false;
    }

    public void NavStop()
    {
        // This check matters once DisEnableNav has run, for example after the Die task, because
        // setting isStopped on a disabled agent raises a Unity error.
        if (NavAgent.isActiveAndEnabled)
        {
            NavAgent.isStopped = true;
        }

    }

    public void EnableNav()
    {
        NavAgent.enabled = true;
    }

    public void DisEnableNav()
    {
        NavAgent.enabled = false;
    }
    public void ReceiveNoise(float noise, Vector3 noiseLoacation)
    {
        // Dead animals ignore noise, so AnimalMonitor can broadcast to every registered animal
        // without filtering.
        if (AnimalState == AnimalState.Die)
        {
            return;
        }

        Attribute.AddAlertByNoise(noise, noiseLoacation);
    }

    public void FullAlertValue()
    {
        Attribute.FullAlert();
    }

    public void OnAnimalDie()
    {
        BaseSinglton<LevelEventCenter>.Instance.SendOnAnimalDieEvent(this);
        if (AnimalCharacter != null)
        {
            Attribute.OnAlertAddEvent -= AnimalCharacter.WhenAlertAdd;
        }
        // Attribute.OnAnimalDie empties the alert value, so a dead animal no longer raises the
        // monitor's maximum alert.
        Attribute.OnAnimalDie();

    }

    public string Description()
    {
        string name = Name;
        // A level target's name is wrapped in a localized format string, and other animals return
        // the plain localized name set in InitSetCom.
        if (IsLevelTarget)
        {
           name = LanguageManager.Instance.GetValueToFormat(4005001, name);
        }

        return name;
    }

    /// <summary>
    /// 是否满足击杀镜头条件
    /// </summary>
    public bool TriggerKillShot()
    {
        if (!HaveKillShot)
        {
            return false;
        }
        if (AnimalState == AnimalState.Die)
        {
            return false;
        }

        // Any player hit rules out the kill shot, and because _damageMeters is created in
        // InitSetCom, that call must come first whenever HaveKillShot is true.
        if (_damageMeters.BeHitCountByPlayer > 0)
        {
            return false;
        }

        return true;
    }

}
