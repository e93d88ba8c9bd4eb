/*
 * Runs a helper character that appears for one skill use, attacks once and fades away, all paced
 * by a timed state machine in Update. StartSkill turns the object on, restarts the appear effect
 * and sets eState to Appear. Each state counts flowTime up and, past its threshold, resets it to 0
 * and moves on: 0.2s to show, 0.3s to start "attack", 0.25s to fire the skill, 0.8s to wait, then
 * a 0.1s fade. That makes about 0.75s to the hit and about 1.85s in all. ChangeSubSkin picks the
 * Spine skin from the evolution level.
 */
using System;
using HDSound;
using Spine;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class SubHeroObject : MonoBehaviour
{
    public GameObject SubCharObject;
    public SkeletonAnimation SubCharAnimation;

    /// <summary>
    /// Selects the branch in Attack and ChangeSubSkin. The default Max, and any type without a case
    /// there, makes both do nothing.
    /// </summary>
    public DefineEnum.ConquerorType skillType = DefineEnum.ConquerorType.Max;
    
    public ParticleSystem AppearEffect;
    public ParticleSystem MagicanEffect;
    
    /// <summary>
    /// Length of the fade-out in seconds. The Disappear state uses it for both the alpha ramp and
    /// its end test.
    /// </summary>
    private readonly float disappearTime = 0.1f;
    private float AnimationSpeed = 1.2f;    // 스파인 애니메이터 동작 속도

    /// <summary>
    /// Set to Appear by StartSkill and back to None when the fade ends. In None, Update's switch
    /// matches no case, so nothing happens.
    /// </summary>
    public DefineEnum.SubCharSkillState eState;
    /// <summary>
    /// Seconds spent in the current state. Every transition resets it to 0, so each threshold
    /// counts from the moment its state began.
    /// </summary>
    private float flowTime;
    private float alphaPercent;

    private void Awake()
    {
        
    }
    private void Start()
    {
        // Hooked here so CompleteListener runs whenever an animation on this skeleton finishes.
        // Start runs only on the first activation, so the handler is added once.
        SubCharAnimation.state.Complete += CompleteListener;
        alphaPercent = 0f;
    }

    private void Update()
    {
        switch (eState)
        {
            case DefineEnum.SubCharSkillState.Appear:
            {
                flowTime += Time.deltaTime;
                // While this delay runs, only AppearEffect is visible. The character object is
                // switched on afterwards.
                if (flowTime > 0.2f) 
                {
                    // Opacity jumps straight to full; there is no fade-in.
                    alphaPercent = 1f;
                    SubCharAnimation.skeleton.a = alphaPercent;
                    SubCharObject.SetActive(true);
                    eState = DefineEnum.SubCharSkillState.Appeared;
                    flowTime = 0f;
                }
                break;
            }
            case DefineEnum.SubCharSkillState.Appeared:
            {
                flowTime += Time.deltaTime;
                if (flowTime > 0.3f)
                {
                    // Plays once at normal speed. CompleteListener picks the follow-up animation
                    // when it ends.
                    Util.instance.PlaySpineAnimation(SubCharAnimation, "attack", false, 1f);
                    eState = DefineEnum.SubCharSkillState.Attack;
                    flowTime = 0f;
                }
                break;
            }
            case DefineEnum.SubCharSkillState.Attack:
            {
                flowTime += Time.deltaTime;
                // The hit is spawned 0.25s after the attack animation starts, not when it
                // completes.
                if (flowTime >= 0.25f)
                {
                    Attack();  
                    eState = DefineEnum.SubCharSkillState.Attacking;      
                    flowTime = 0f;
                }
                break;
            }
            case DefineEnum.SubCharSkillState.Attacking:
            {
                flowTime += Time.deltaTime;
                if (flowTime >= 0.8f) 
                {
                    eState = DefineEnum.SubCharSkillState.Disappear;
                    flowTime = 0f;
                }
                break;
            }
            case DefineEnum.SubCharSkillState.Disappear:
            {
                flowTime += Time.deltaTime;
                // Linear ramp: at flowTime 0.05 alpha is 1 - 0.05/0.1 = 0.5. On the last frame
                // flowTime can pass 0.1, which gives a negative value.
                alphaPercent = 1f - flowTime / disappearTime;
                SubCharAnimation.skeleton.a = alphaPercent;
                if (flowTime >= disappearTime)
                {
                    // Forces alpha to exactly 0, since the ramp above may overshoot below zero.
                    SubCharAnimation.skeleton.a = 0f;
                    SubCharObject.SetActive(false);
                    // Turning off the whole object stops Update until StartSkill turns it on
                    // again.
                    gameObject.SetActive(false);
                    eState = DefineEnum.SubCharSkillState.None;
                    flowTime = 0f;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Spawns the skill's effect for skillType. Offsets are added to the local position and z is
    /// flattened to 0. Devil has no case here, so nothing is spawned for it.
    /// </summary>
    private void Attack()
    {
        switch (skillType)
        {
            case DefineEnum.ConquerorType.Warrior:
            {
                DataManager.instance.CreateFireBall(new Vector3(transform.localPosition.x + 0.01f, transform.localPosition.y + 0.04f, 0), DefineEnum.ConquerorType.Warrior);
                break;
            }
            case DefineEnum.ConquerorType.Magician:
            {
                // Stop followed by Play restarts the particles from the beginning even if the
                // previous burst is still running.
                MagicanEffect.gameObject.SetActive(true);
                MagicanEffect.Stop();
                MagicanEffect.Play();
                // Passes null as the first argument, so the call gets no specific target from
                // here.
                DataManager.instance.ConquerorSkillMissileAttack(null, DefineEnum.ConquerorType.Magician);
                // The shake coroutine runs on this component, so it also stops if this object is
                // turned off first.
                StartCoroutine(DataManager.instance.CameraShake(0.2f, 4f));
                break;
            }
            case DefineEnum.ConquerorType.Archer:
            {
                // All three arrows are created in the same frame from the same start point.
                for (int i = 0; i < 3; i++)
                {
                    DataManager.instance.CreateArcherArrow(new Vector3(transform.localPosition.x + 0.03f, transform.localPosition.y + 0.04f, 0), DefineEnum.ConquerorType.Archer);
                }
                break;
            }
        }
    }

    /// <summary>
    /// After the attack animation completes, hands off to walking or waiting to match whether the
    /// first hero is moving.
    /// </summary>
    private void CompleteListener (Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Matches only when the state's string form equals "attack"; any other completion is
        // ignored.
        switch (state.ToString())
        {
            case "attack":
            {
				if (DataManager.instance.HeroManager[0].isMoving()) // 움직이는 중이면
                { 
                    // Plays without looping, at AnimationSpeed instead of 1, so the walk keeps its
                    // faster pace.
                    Util.instance.PlaySpineAnimation(SubCharAnimation, "walking", false, AnimationSpeed);
                }
                else
                {
                    Util.instance.PlaySpineAnimation(SubCharAnimation, "waiting", false, 1f);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Applies the skin for skillType's current evolution level. Levels 0 to 3 swap skins within
    /// the loaded skeleton; level 4 loads a separate skeleton asset first. Any other level, or a
    /// type without a case, leaves the skin unchanged.
    /// </summary>
    public void ChangeSubSkin()
    {
        switch (skillType)
        {
            case DefineEnum.ConquerorType.Warrior:
            {
                // The level is read fresh on each call, so calling this again after an evolution
                // picks up the new skin.
                int level = DataManager.instance.GetConquerorData(skillType).nConquerorEvolutionLevel;
                switch (level)
                {
                    case 0:
                            Util.instance.SpineSkinChange(SubCharAnimation, "01_warrior");
                            break;
                    case 1:
                            Util.instance.SpineSkinChange(SubCharAnimation, "01_warrior2");
                            break;
                    case 2:
                            Util.instance.SpineSkinChange(SubCharAnimation, "01_warrior3");
                            break;
                    case 3:
                            Util.instance.SpineSkinChange(SubCharAnimation, "01_warrior4");
                            break;
                    case 4:
                            // 최종형은 스킨은 그대로지만 스파인을 못덮어쓰기 때문에 분기문으로 제작
                            SubCharAnimation.skeletonDataAsset = (SkeletonDataAsset)(Resources.Load("Spine/Sub/UniqueHeros/01_warrior5/warrior5_SkeletonData"));
                            // The rebuild below starts from the "default" skin, and the named skin
                            // is applied only after it.
                            SubCharAnimation.initialSkinName = "default";
                            // Rebuilds the skeleton from the newly assigned asset, so the later
                            // skin change acts on the new data.
                            SubCharAnimation.Initialize(true);
                            Util.instance.SpineSkinChange(SubCharAnimation, "warrior5");
                            break;
                }	
                break;
            }
            case DefineEnum.ConquerorType.Magician:
            {
                int level = DataManager.instance.GetConquerorData(skillType).nConquerorEvolutionLevel;
                switch (level)
                {
                    case 0:
                            Util.instance.SpineSkinChange(SubCharAnimation, "02_magician");
                            break;
                    case 1:
                            Util.instance.SpineSkinChange(SubCharAnimation, "02_magician2");
                            break;
                    case 2:
                            Util.instance.SpineSkinChange(SubCharAnimation, "02_magician3");
                            break;
                    case 3:
                            Util.instance.SpineSkinChange(SubCharAnimation, "02_magician4");
                            break;
                    case 4:
                            // 최종형은 스킨은 그대로지만 스파인을 못덮어쓰기 때문에 분기문으로 제작
                            SubCharAnimation.skeletonDataAsset = (SkeletonDataAsset)(Resources.Load("Spine/Sub/UniqueHeros/02_magician5/magicain5_SkeletonData"));
                            SubCharAnimation.initialSkinName = "default";
                            SubCharAnimation.Initialize(true);
                            Util.instance.SpineSkinChange(SubCharAnimation, "witch5");
                            break;
                }	
                break;
            }
            case DefineEnum.ConquerorType.Archer:
            {
                int level = DataManager.instance.GetConquerorData(skillType).nConquerorEvolutionLevel;
                switch (level)
                {
                    case 0:
                            Util.instance.SpineSkinChange(SubCharAnimation, "04_archer");
                            break;
                    case 1:
                            Util.instance.SpineSkinChange(SubCharAnimation, "04_archer2");
                            break;
                    case 2:
                            Util.instance.SpineSkinChange(SubCharAnimation, "04_archer3");
                            break;
                    case 3:
                            Util.instance.SpineSkinChange(SubCharAnimation, "04_archer4");
                            break;
                    case 4:
                            // 최종형은 스킨은 그대로지만 스파인을 못덮어쓰기 때문에 분기문으로 제작
                            SubCharAnimation.skeletonDataAsset = (SkeletonDataAsset)(Resources.Load("Spine/Sub/UniqueHeros/04_archer5/archer5_SkeletonData"));
                            SubCharAnimation.initialSkinName = "default";
                            SubCharAnimation.Initialize(true);
                            Util.instance.SpineSkinChange(SubCharAnimation, "archer5");
                            break;
                }
                break;
            }
            case DefineEnum.ConquerorType.Devil:
            {
                int level = DataManager.instance.GetConquerorData(skillType).nConquerorEvolutionLevel;
                switch (level)
                {
                    case 0:
                            Util.instance.SpineSkinChange(SubCharAnimation, "18_devil");
                            break;
                    case 1:
                            Util.instance.SpineSkinChange(SubCharAnimation, "18_devil2");
                            break;
                    case 2:
                            Util.instance.SpineSkinChange(SubCharAnimation, "18_devil3");
                            break;
                    case 3:
                            Util.instance.SpineSkinChange(SubCharAnimation, "18_devil4");
                            break;
                    case 4:
                            // 최종형은 스킨은 그대로지만 스파인을 못덮어쓰기 때문에 분기문으로 제작
                            SubCharAnimation.skeletonDataAsset = (SkeletonDataAsset)(Resources.Load("Spine/Sub/UniqueHeros/18_devil5/devil5_SkeletonData"));
                            SubCharAnimation.initialSkinName = "default";
                            SubCharAnimation.Initialize(true);
                            Util.instance.SpineSkinChange(SubCharAnimation, "devil5");
                            break;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Entry point for each use. It activates the object, restarts the appear effect, resets the
    /// timer and starts the Appear state. It also picks a walking or waiting pose to show while the
    /// character is still hidden.
    /// </summary>
    public void StartSkill()
    {
        gameObject.SetActive(true);
        // Stop then Play restarts the appear burst from its start on every call.
        AppearEffect.Stop();
        AppearEffect.Play();
        flowTime = 0f;
        eState = DefineEnum.SubCharSkillState.Appear;

        if (DataManager.instance.HeroManager[0].isMoving()) // 움직이는 중이면
        { 
            Util.instance.PlaySpineAnimation(SubCharAnimation, "walking", false, AnimationSpeed);
        }
        else
        {
            Util.instance.PlaySpineAnimation(SubCharAnimation, "waiting", false, 1f);
        }
    }
}
