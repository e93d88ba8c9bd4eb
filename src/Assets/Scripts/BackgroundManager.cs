/*
 * Scrolls a three-layer parallax background made of six sprite tiles, paired as 0/1, 2/3 and 4/5,
 * with each pair laid side by side. ChangeBackground tints every tile by the current wave within a
 * 20-wave cycle. When the world changes, it also loads that world's sprite sheet from Resources,
 * assigns the sprites and places each pair at a per-world height. Update moves each pair left at
 * its layer's speed, but only while the lead hero is moving or running OnePunch. A tile that
 * passes LeftBoundary jumps to the right of its partner, and a front-layer tile then takes a new
 * sprite. World 11 uses the "infinite" sheet and cycles fixed sprites instead of random ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundManager : MonoBehaviour
{
    public Transform[] BackgroundTransform;
    public GameObject[] BackgroundObject;
    public SpriteRenderer[] BackgroundObjectRenderer;
    public Transform[] BackObject;
    public SpriteRenderer[] BackObjectRenderer;
    public Transform[] FrontObject;	
	public Transform BackgroundObjectParent;
	public Transform ForntObjectParent;
    /// <summary>
    /// Sheet for the current world. Indices 0 to 3 are assigned on a world change and indices 2 to
    /// 5 are swapped into the front layer while scrolling, so a sheet needs six sprites once the
    /// front layer wraps.
    /// </summary>
    Sprite[] BackgroundSprite;
    /// <summary>
    /// Sheet index last given to a front-layer tile; the random pick avoids it, and in world 11 it
    /// drives the fixed rotation.
    /// </summary>
    int PrevBackgroundIndex;
    /// <summary>
    /// Scroll speed per pair, looked up as speed[i / 2], so pair 0/1 is slowest and pair 4/5
    /// fastest.
    /// </summary>
    float[] speed = { -0.01f, -0.1f, -0.5f };
    /// <summary>
    /// Target local Y per tile; the two tiles of a pair always get the same value.
    /// </summary>
    float[] BackgroundY1 = new float[6];
    DataManager DM;
    Dictionary<int, Sprite> BakcObjectSpriteName;
    /// <summary>
    /// A tile whose local x drops below this wraps to the right; it is -360 reference units
    /// converted to the current resolution.
    /// </summary>
    float LeftBoundary;
    /// <summary>
    /// Defaults to 0, so a first ChangeBackground(0) only updates the tint and returns before
    /// loading sprites.
    /// </summary>
    int m_nNowWorld;


    /// <summary>
    /// The far pair (0/1) is scaled to 0.3125 and the other four tiles to 0.225. DataManager is
    /// cached here for Update.
    /// </summary>
    void Awake()
    {

        LeftBoundary = Util.instance.getResolutionX(-360f);	
        Util.instance.setScale(BackgroundObject[0], new Vector3(0.3125f, 0.3125f, 0));
        Util.instance.setScale(BackgroundObject[1], new Vector3(0.3125f, 0.3125f, 0));
        Util.instance.setScale(BackgroundObject[2], new Vector3(0.225f, 0.225f, 0));
        Util.instance.setScale(BackgroundObject[3], new Vector3(0.225f, 0.225f, 0));
        Util.instance.setScale(BackgroundObject[4], new Vector3(0.225f, 0.225f, 0));
        Util.instance.setScale(BackgroundObject[5], new Vector3(0.225f, 0.225f, 0));
        DM = DataManager.instance;	
    }

    void Start()
    {
    }
    /// <summary>
    /// Tint example: wave 25 gives 25 % 20 = 5, ratio 0.25, colour 0.75. Wave 15 gives (15 - 10) /
    /// 20 = 0.25, colour 0.75. So brightness falls from 1 to 0.5 over waves 0 to 10, then climbs
    /// back to 0.95 at 19. World 11 stays fully white.
    /// </summary>
    public void ChangeBackground(int worldIndex)
    {
        if (worldIndex == 11)
        {

            for (int i = 0; i < 6; ++i)
            {
                BackgroundObjectRenderer[i].color = new Color(1f, 1f, 1f);
            }
        }
        else
        {
            if (DataManager.instance.m_nNowWave % 20 <= 10)
            {
                float RatioTemp = (DataManager.instance.m_nNowWave % 20) / 20f;
                for (int i = 0; i < 6; ++i)
                {
                    BackgroundObjectRenderer[i].color = new Color(1f - RatioTemp, 1f - RatioTemp, 1f - RatioTemp);
                }
            }
            else
            {
                float RatioTemp = ((DataManager.instance.m_nNowWave % 20) - 10) / 20f;
                for (int i = 0; i < 6; ++i)
                {
                    BackgroundObjectRenderer[i].color = new Color(0.5f + RatioTemp, 0.5f + RatioTemp, 0.5f + RatioTemp);
                }
            }
        }

        // The tint is refreshed on every call, but sprites and positions change only when the
        // world index differs from the current one.
        if (m_nNowWorld == worldIndex)
            return;
        if (worldIndex == 11)
        {
            BackgroundSprite = Resources.LoadAll<Sprite>("Background/infinite");
        }
        else
        {

            BackgroundSprite = Resources.LoadAll<Sprite>("Background/world" + worldIndex);
        }

        // An empty or missing folder falls back to world1's sheet, which must hold at least four
        // sprites for the assignments below.
        if (BackgroundSprite.Length == 0)
        BackgroundSprite = Resources.LoadAll<Sprite>("Background/world1");
        BackgroundObjectRenderer[0].sprite = BackgroundSprite[0];
        BackgroundObjectRenderer[1].sprite = BackgroundSprite[0];
        BackgroundObjectRenderer[2].sprite = BackgroundSprite[1];
        BackgroundObjectRenderer[3].sprite = BackgroundSprite[1];
        BackgroundObjectRenderer[4].sprite = BackgroundSprite[2];
        BackgroundObjectRenderer[5].sprite = BackgroundSprite[3];

        if (worldIndex == 11)
        {
            BackgroundSprite = Resources.LoadAll<Sprite>("Background/infinite");
        }

        // Matches the state just set up, in which tile 5 shows sheet index 3.
        PrevBackgroundIndex = 3;

        m_nNowWorld = worldIndex;

        #region adjust
        // Heights are in reference units converted by getResolutionY. Any world not listed,
        // including 0 and 1, uses the default row. Worlds 8 and 11 share one row, which lifts the
        // middle pair to 3000.
        switch (worldIndex)
        {
            case 0:
            case 1:
            default:
                BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(1312f);
                BackgroundY1[2] = BackgroundY1[3] = Util.instance.getResolutionY(979.2f);
                BackgroundY1[4] = BackgroundY1[5] = Util.instance.getResolutionY(768f);
                break;
            case 2:
                BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(1363.2f);
                BackgroundY1[2] = BackgroundY1[3] = Util.instance.getResolutionY(1068.8f);
                BackgroundY1[4] = BackgroundY1[5] = Util.instance.getResolutionY(768f);
                break;
            case 3:
                BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(1280f);
                BackgroundY1[2] = BackgroundY1[3] = Util.instance.getResolutionY(960f);
                BackgroundY1[4] = BackgroundY1[5] = Util.instance.getResolutionY(780f);
                break;
            case 4:
                BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(1312f);
                BackgroundY1[2] = BackgroundY1[3] = Util.instance.getResolutionY(928f);
                BackgroundY1[4] = BackgroundY1[5] = Util.instance.getResolutionY(790.6f);
                break;
            case 5:
                BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(1312f);
                BackgroundY1[2] = BackgroundY1[3] = Util.instance.getResolutionY(1126.4f);
                BackgroundY1[4] = BackgroundY1[5] = Util.instance.getResolutionY(787.2f);
                break;
            case 6:
                BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(1312f);
                BackgroundY1[2] = BackgroundY1[3] = Util.instance.getResolutionY(928f);
                BackgroundY1[4] = BackgroundY1[5] = Util.instance.getResolutionY(787.2f);
                break;
            case 7:
                BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(1312f);
                BackgroundY1[2] = BackgroundY1[3] = Util.instance.getResolutionY(1090f);
                BackgroundY1[4] = BackgroundY1[5] = Util.instance.getResolutionY(787.2f);
                break;
            case 8:
                BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(1176f);
                BackgroundY1[2] = BackgroundY1[3] = Util.instance.getResolutionY(3000f);
                BackgroundY1[4] = BackgroundY1[5] = Util.instance.getResolutionY(787.2f);
                break;
            case 9:
                BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(1345f);
                BackgroundY1[2] = BackgroundY1[3] = Util.instance.getResolutionY(1120f);
                BackgroundY1[4] = BackgroundY1[5] = Util.instance.getResolutionY(787.2f);
                break;
            case 10:
                BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(1335f);
                BackgroundY1[2] = BackgroundY1[3] = Util.instance.getResolutionY(1140f);
                BackgroundY1[4] = BackgroundY1[5] = Util.instance.getResolutionY(787.2f);
                break;
            case 11:
                BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(1176f);
                BackgroundY1[2] = BackgroundY1[3] = Util.instance.getResolutionY(3000f);
                BackgroundY1[4] = BackgroundY1[5] = Util.instance.getResolutionY(787.2f);
                break;
        }
        #endregion

        // For i = 1, 3, 5, this resets each pair's scroll: the left tile goes to x = 0 and the
        // right tile 1078 reference units to its right, both at the pair's Y and the left tile's
        // z.
        for (int i = 1; i < 6; i += 2)
        {
            BackgroundTransform[i - 1].localPosition = new Vector3(0, BackgroundY1[i], BackgroundTransform[i - 1].localPosition.z);
            BackgroundTransform[i].localPosition = new Vector3(BackgroundTransform[i - 1].localPosition.x + Util.instance.getResolutionX(1078f), BackgroundY1[i], BackgroundTransform[i - 1].localPosition.z);
        }
    }

    /// <summary>
    /// Maps y linearly: -1 gives 0, 0 gives 640 and 1 gives 1280.
    /// </summary>
    float getY(float y)
    {
        return (y + 1) * 640f;
    }

	// Update is called once per frame
    void Update () {

        // The background moves only while hero 0 is moving or running OnePunch, so it stands still
        // otherwise.
        if (DM.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
        {

            float deltaTime = Time.deltaTime * DM.GameSpeed;
            // Example: with deltaTime 0.02 and GameSpeed 2, the front pair moves -0.5 × 0.04 =
            // -0.02 units this frame and the far pair moves -0.0004.
            for (int i = 0; i < 6; i += 2)
            {
                float tmp = speed[(int)(i * 0.5f)] * deltaTime;
                BackgroundTransform[i].localPosition = new Vector3(BackgroundTransform[i].localPosition.x + tmp, BackgroundTransform[i].localPosition.y, BackgroundTransform[i].localPosition.z);
                BackgroundTransform[i + 1].localPosition = new Vector3(BackgroundTransform[i + 1].localPosition.x + tmp, BackgroundTransform[i + 1].localPosition.y, BackgroundTransform[i + 1].localPosition.z);
                // The wrapped tile is placed one tile width (1078 reference units) right of its
                // partner and takes its partner's Y, so the pair stays seamless.
                if (BackgroundTransform[i].localPosition.x < LeftBoundary)
                {
                    BackgroundTransform[i].localPosition = new Vector3(BackgroundTransform[i + 1].localPosition.x + Util.instance.getResolutionX(1078f), BackgroundTransform[i + 1].localPosition.y, BackgroundTransform[i].localPosition.z);
                    // Only the front pair (tiles 4 and 5) changes sprite when it wraps.
                    if (i == 4)
                    {
                        if (m_nNowWorld == 11)
                        {
                            // In world 11, tile 4 and tile 5 wrap in turn and together give the
                            // order 3, 4, 5, 2, 3. If PrevBackgroundIndex holds a value this
                            // branch does not list, the sprite stays as it is.
                            if (PrevBackgroundIndex == 3)
                            {
                                BackgroundObjectRenderer[i].sprite = BackgroundSprite[4];
                                PrevBackgroundIndex = 4;
                            }
                            else if (PrevBackgroundIndex == 5)
                            {
                                BackgroundObjectRenderer[i].sprite = BackgroundSprite[2];
                                PrevBackgroundIndex = 2;
                            }
                        }
                        else
                        {
                            // Random.Range with int bounds excludes the maximum, so this draws 2
                            // to 5 and redraws until the result differs from the previous pick.
                            // Three other choices always remain, so the loop ends.
                            int nRand = Random.Range(2, 6);
                            while (nRand == PrevBackgroundIndex)
                            {
                                nRand = Random.Range(2, 6);
                            }
                            BackgroundObjectRenderer[i].sprite = BackgroundSprite[nRand];
                            PrevBackgroundIndex = nRand;
                        }
                    }
                }
                // Checked after the left tile's update in the same frame, so it positions itself
                // from the left tile's new x.
                if (BackgroundTransform[i + 1].localPosition.x < LeftBoundary)
                {
                    BackgroundTransform[i + 1].localPosition = new Vector3(BackgroundTransform[i].localPosition.x + Util.instance.getResolutionX(1078f), BackgroundTransform[i + 1].localPosition.y, BackgroundTransform[i + 1].localPosition.z);
                    if (i == 4)
                    {
                        if (m_nNowWorld == 11)
                        {
                            if (PrevBackgroundIndex == 2)
                            {
                                BackgroundObjectRenderer[i + 1].sprite = BackgroundSprite[3];
                                PrevBackgroundIndex = 3;
                            }
                            else if (PrevBackgroundIndex == 4)
                            {
                                BackgroundObjectRenderer[i + 1].sprite = BackgroundSprite[5];
                                PrevBackgroundIndex = 5;
                            }
                        }
                        else
                        {

                            int nRand = Random.Range(2, 6);
                            while (nRand == PrevBackgroundIndex)
                            {
                                nRand = Random.Range(2, 6);
                            }
                            BackgroundObjectRenderer[i + 1].sprite = BackgroundSprite[nRand];
                            PrevBackgroundIndex = nRand;
                        }
                    }
                }
            }
        }

    }
}
