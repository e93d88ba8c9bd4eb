/*
 * Moves a treasure box from (640, 512) to x -450 over 10 seconds, with a sine wobble added to its
 * height, and destroys it at the end. Tapping it first counts an achievement, opens the treasure
 * popup, pauses the game and destroys the box.
 */
using DormeBex;
using UnityEngine;
using System.Collections;

public class TreasureScript : MonoBehaviour {

    Transform Tr;

    void Awake () {
        Tr = transform;
    }

    void Start()
    {
        Tr.localPosition = new Vector3(640, 512, 0);
        StartCoroutine(ShootMissile(gameObject, Tr.localPosition, new Vector3(-450, Tr.localPosition.y, 0), 10f));
    }

    void Update () {
        
    }

    public IEnumerator ShootMissile(GameObject MoveObject, Vector2 startPosition, Vector2 endPosition, float mTime)
    {
        float StartTime = Time.realtimeSinceStartup;
        float percent = (float)Util.instance.GetTimePercent(StartTime, mTime);
        Vector2 CulValue = new Vector2(startPosition.x - endPosition.x, startPosition.y - endPosition.y);

        while (percent < 1)
        {
            percent = (float)Util.instance.GetTimePercent(StartTime, mTime);

            if (MoveObject != null)
            {
                // GetSin's offset is added to the straight-line y each frame, so the box bobs
                // while it moves left.
                double MoveY = Util.instance.GetSin(360, StartTime, 15f, mTime * 0.3f);
                MoveObject.transform.localPosition = new Vector2(startPosition.x - CulValue.x * percent, startPosition.y - CulValue.y * percent + (float)MoveY);
            }
            yield return null;
        }
        if (MoveObject != null)
        {
            // Snaps to the exact end point before destroying, in case the last frame stopped short
            // of it.
            MoveObject.transform.localPosition = endPosition;
        }

        Destroy(MoveObject);
        yield break;
    }

    // 터치했을때
    public void ClickTreasure()
    {
        DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.GetTreasureBox);
        PopupManager.instance.CreatePopup(DefineEnum.PopupType.TreasurePopup, DefineEnum.PopupAddType.Overlap);
        // Pauses the game when the popup opens; the box is destroyed right after.
        DataManager.instance.GamePause(true);

        Destroy(gameObject);
    }

}
