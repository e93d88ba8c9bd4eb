/*
 * Moves a Trail transform around the border of BasicSprite's rectangle, which is centred on the
 * local origin, with a particle system following it. Awake records the sprite size and fixes the
 * direction to anticlockwise. Start, or a later PosSetting call, places Trail at one of eight
 * border points and picks the first edge to follow. Update then advances Trail along that edge
 * each frame. At a corner it snaps Trail onto the corner and turns to the next edge: down, right,
 * up, left.
 */
using UnityEngine;

public class RectEffectScript : MonoBehaviour
{
	/// <summary>
	/// Update moves the trail only for Anticlockwise. Clockwise returns at once, and None also
	/// leaves it still.
	/// </summary>
	public enum RectEffectDirect
	{
		None,
		Clockwise,
		Anticlockwise
	}

	public enum RectEffectStartPos
	{
		TopLeft,
		TopCenter,
		TopRight,
		CenterLeft,
		CenterRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}

	/// <summary>
	/// Only Left, Down, Right and Up move the trail. None, the value set in Awake, holds it still
	/// until Start or PosSetting chooses an edge.
	/// </summary>
	public enum RectEffectState
	{
		None,
		Left,
		Down,
		Right,
		Up,
		Max
	}

	public Transform Trail;

	public UISprite BasicSprite;

	/// <summary>
	/// Distance per frame is Time.fixedDeltaTime times this value, not deltaTime. With a
	/// fixedDeltaTime of 0.02, the default 200 gives 4 units per frame, whatever the frame rate.
	/// </summary>
	public float MoveSpeed = 200f;

	public ParticleSystem PS;

	private DataManager DM;

	public RectEffectStartPos mRectEffectStartPos;

	private RectEffectDirect mRectEffectDirect;

	private RectEffectState mRectEffectState;

	/// <summary>
	/// Full width and height of BasicSprite. The border runs from -WH/2 to +WH/2 on each axis.
	/// </summary>
	private Vector2 WH;

	private void Awake()
	{
		mRectEffectState = RectEffectState.None;
		mRectEffectDirect = RectEffectDirect.Anticlockwise;
		// The size is read only here, so later changes to the sprite size do not move the path.
		WH = new Vector2(BasicSprite.width, BasicSprite.height);
	}

	private void Start()
	{
		// Each start point gets the edge that continues anticlockwise from it. For example,
		// TopLeft starts down the left edge and BottomRight starts up the right edge.
		switch (mRectEffectStartPos)
		{
		case RectEffectStartPos.TopLeft:
			Trail.localPosition = new Vector3((0f - WH.x) * 0.5f, WH.y * 0.5f);
			mRectEffectState = RectEffectState.Down;
			break;
		case RectEffectStartPos.TopCenter:
			Trail.localPosition = new Vector3(0f, WH.y * 0.5f);
			mRectEffectState = RectEffectState.Left;
			break;
		case RectEffectStartPos.TopRight:
			Trail.localPosition = new Vector3(WH.x * 0.5f, WH.y * 0.5f);
			mRectEffectState = RectEffectState.Left;
			break;
		case RectEffectStartPos.CenterLeft:
			Trail.localPosition = new Vector3((0f - WH.x) * 0.5f, 0f);
			mRectEffectState = RectEffectState.Down;
			break;
		case RectEffectStartPos.CenterRight:
			Trail.localPosition = new Vector3(WH.x * 0.5f, 0f);
			mRectEffectState = RectEffectState.Up;
			break;
		case RectEffectStartPos.BottomLeft:
			Trail.localPosition = new Vector3((0f - WH.x) * 0.5f, (0f - WH.y) * 0.5f);
			mRectEffectState = RectEffectState.Right;
			break;
		case RectEffectStartPos.BottomCenter:
			Trail.localPosition = new Vector3(0f, (0f - WH.y) * 0.5f);
			mRectEffectState = RectEffectState.Right;
			break;
		case RectEffectStartPos.BottomRight:
			Trail.localPosition = new Vector3(WH.x * 0.5f, (0f - WH.y) * 0.5f);
			mRectEffectState = RectEffectState.Up;
			break;
		}
	}

	/// <summary>
	/// Calling this on an inactive object activates it first, which runs Awake and sets WH before
	/// the switch uses it. Start may run afterwards, but it reads the same mRectEffectStartPos, so
	/// it places Trail at the same point.
	/// </summary>
	public void PosSetting(RectEffectStartPos rectPos)
	{
		base.gameObject.SetActive(true);
		// The particle system is stopped before Trail jumps to the new start point and restarted
		// after it.
		PS.Stop();
		mRectEffectStartPos = rectPos;
		switch (mRectEffectStartPos)
		{
		case RectEffectStartPos.TopLeft:
			Trail.localPosition = new Vector3((0f - WH.x) * 0.5f, WH.y * 0.5f);
			mRectEffectState = RectEffectState.Down;
			break;
		case RectEffectStartPos.TopCenter:
			Trail.localPosition = new Vector3(0f, WH.y * 0.5f);
			mRectEffectState = RectEffectState.Left;
			break;
		case RectEffectStartPos.TopRight:
			Trail.localPosition = new Vector3(WH.x * 0.5f, WH.y * 0.5f);
			mRectEffectState = RectEffectState.Left;
			break;
		case RectEffectStartPos.CenterLeft:
			Trail.localPosition = new Vector3((0f - WH.x) * 0.5f, 0f);
			mRectEffectState = RectEffectState.Down;
			break;
		case RectEffectStartPos.CenterRight:
			Trail.localPosition = new Vector3(WH.x * 0.5f, 0f);
			mRectEffectState = RectEffectState.Up;
			break;
		case RectEffectStartPos.BottomLeft:
			Trail.localPosition = new Vector3((0f - WH.x) * 0.5f, (0f - WH.y) * 0.5f);
			mRectEffectState = RectEffectState.Right;
			break;
		case RectEffectStartPos.BottomCenter:
			Trail.localPosition = new Vector3(0f, (0f - WH.y) * 0.5f);
			mRectEffectState = RectEffectState.Right;
			break;
		case RectEffectStartPos.BottomRight:
			Trail.localPosition = new Vector3(WH.x * 0.5f, (0f - WH.y) * 0.5f);
			mRectEffectState = RectEffectState.Up;
			break;
		}
		PS.Play();
	}

	private void Update()
	{
		if (mRectEffectDirect != RectEffectDirect.None)
		{
			if (mRectEffectDirect != RectEffectDirect.Anticlockwise)
			{
				return;
			}
			switch (mRectEffectState)
			{
			case RectEffectState.Down:
				// Overshoot past a corner is dropped. With WH (100, 60) and 4 units per frame, a
				// trail starting at TopLeft reaches y = -30 after 15 frames. That is not yet below
				// -30, so on frame 16 it moves to -34, is clamped to -30, and turns Right. Every
				// branch also forces z to 0.
				Trail.localPosition = new Vector3(Trail.localPosition.x, Trail.localPosition.y - Time.fixedDeltaTime * MoveSpeed, 0f);
				if (Trail.localPosition.y < (0f - WH.y) * 0.5f)
				{
					Trail.localPosition = new Vector3(Trail.localPosition.x, (0f - WH.y) * 0.5f, 0f);
					mRectEffectState = RectEffectState.Right;
				}
				break;
			case RectEffectState.Right:
				Trail.localPosition = new Vector3(Trail.localPosition.x + Time.fixedDeltaTime * MoveSpeed, Trail.localPosition.y, 0f);
				if (Trail.localPosition.x > WH.x * 0.5f)
				{
					Trail.localPosition = new Vector3(WH.x * 0.5f, Trail.localPosition.y, 0f);
					mRectEffectState = RectEffectState.Up;
				}
				break;
			case RectEffectState.Up:
				Trail.localPosition = new Vector3(Trail.localPosition.x, Trail.localPosition.y + Time.fixedDeltaTime * MoveSpeed, 0f);
				if (Trail.localPosition.y > WH.y * 0.5f)
				{
					Trail.localPosition = new Vector3(Trail.localPosition.x, WH.y * 0.5f, 0f);
					mRectEffectState = RectEffectState.Left;
				}
				break;
			case RectEffectState.Left:
				Trail.localPosition = new Vector3(Trail.localPosition.x - Time.fixedDeltaTime * MoveSpeed, Trail.localPosition.y, 0f);
				if (Trail.localPosition.x < (0f - WH.x) * 0.5f)
				{
					Trail.localPosition = new Vector3((0f - WH.x) * 0.5f, Trail.localPosition.y, 0f);
					mRectEffectState = RectEffectState.Down;
				}
				break;
			}
		}
	}
}
