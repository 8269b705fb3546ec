/*
 * Runs each turn of a ball-shooting block game: a drag or the slider aims from the ball anchor, a
 * bouncing preview of pooled dots is traced off the walls, and release spawns the balls one every
 * two physics steps. Each spawned ball adds a task to m_MainRW and reports back through
 * OnBallMoveBackComplete. Aiming is ignored until every task completes, after which the board
 * scrolls and turn state resets. A snapshot taken before each shot backs the paid undo, while
 * boosters, continues, scoring and an automatic speed-up timer share the same counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

//manage the main game flow
public class GManager : MonoBehaviour
{
	public PlayerInfo playerInfo;
	public IngameBottomBar ingameBottomBar;
	public StartAnim startAnim;
	/// <summary>
	/// Indexed by playerInfo.m_UsingBall in RefreshBallAnchorSprite, so it needs an entry for every
	/// ball index a player can select.
	/// </summary>
	public List<Sprite> ballSprites;
	public List<Color> blockColors;

	public GameObject ballPrefab;
	public GameObject ballAddPrefab;
	public GameObject effectLightingPrefab;
	public GameObject effectRemoveBottomLinePrefab;
	public GameObject effectBallAdd;
	public GameObject effectScoreAdd;
	public GameObject effectDiamondAdd;
	public List<GameObject> blockPrefabs;
	public List<GameObject> effectBreakPrefabs;
	public List<ButtonBooster> buttonBoosters;

	public GameObject dotPrefab;
	public GameObject ballAnchor;
	public GameObject ballAnchorDots;
	public SpriteRenderer ballAnchorSR;
	public ScoreText ballCountText;

	/// <summary>
	/// Running length of the traced preview path; CastLine stops recursing once it reaches
	/// targetCastLength.
	/// </summary>
	float castLength;
	/// <summary>
	/// True while an aim drag is in progress: set on mouse down, and cleared by each gate in
	/// Update, by a downward aim in LookingTarget, and when a shot fires.
	/// </summary>
	bool looking;
	/// <summary>
	/// Velocity for the current shot: ballSpeed times the up vector rotated by the clamped aim
	/// angle.
	/// </summary>
	public Vector2 shootDir;
	Vector2 shootPos;
	/// <summary>
	/// Extra balls from the add-ball booster; they are added to ballCount for the next shot only
	/// and cleared when that shot's balls have all returned.
	/// </summary>
	int ballBoostCount;
	/// <summary>
	/// Set by the first GetAnchorPos(ballPos) call after a shot, so later returning balls do not
	/// move the anchor again.
	/// </summary>
	bool foundNextAnchor;
	/// <summary>
	/// Stops coSpawnBall from spawning more balls and makes OnBackBalls act once per turn; cleared
	/// when all balls return, in Reset and in Undo.
	/// </summary>
	bool forceMoveBack;
	/// <summary>
	/// Whether this map's continue has been taken; ShowResult uses it to choose between the
	/// continue popup and the failed popup.
	/// </summary>
	bool useContinue;
	/// <summary>
	/// Blocks broken this turn; each break scores ten times the running count.
	/// </summary>
	int breakCount;
	List<GameObject> dots = new List<GameObject>();
	/// <summary>
	/// Preview path points: the anchor, then one point per wall bounce, rebuilt on each aim update.
	/// </summary>
	List<Vector3> castList = new List<Vector3>();
	List<Ball> balls = new List<Ball>();
	List<BallAdd> ballAdds = new List<BallAdd>();

	float targetCastLength = 15f;
	public float ballSpeed = 10f;
	int ballCount = 50;
	public int currentMap = 1;

	public int star;
	public int score;
	public ScoreBar scoreBar;
	public Button buttonShopBall;
	public GameObject spriteFaster;
	public ButtonFaster buttonFaster;
	public Tutorial tutorial;
	public Slider sliderGun;

	public string uniqueId;

	/// <summary>
	/// Counts balls in flight: one AddTask per spawned ball and one OnTaskComplete per returned
	/// ball.
	/// </summary>
	RoutineWaiter m_MainRW = new RoutineWaiter("main");

	/// <summary>
	/// Snapshot taken at the start of every shot for Undo; it is null after Reset, so Undo does
	/// nothing before the first shot of a map.
	/// </summary>
	Tile[,] undoTiles;
	int undoBallCount;
	Vector3 undoAnchorPos;
	int undoScore;

	private AssetBundle bundle;

	static GManager m_Instance;
	public static GManager Instance
	{
		get  
		{
			// Falls back to a scene search if the instance is read before Awake assigns it.
			if (m_Instance == null)
				m_Instance = FindObjectOfType<GManager>();
			return m_Instance;
		}
	}

	void Awake()
	{
		m_Instance = this;
		uniqueId = SystemInfo.deviceUniqueIdentifier;

		LoadAssetBundle();

		SimplePool.Preload(ballPrefab, 100, "Ball");
		SimplePool.Preload(ballAddPrefab, 7, "BallAdd");
		SimplePool.Preload(effectLightingPrefab, 1, "EffectLighting");
		SimplePool.Preload(effectRemoveBottomLinePrefab, 1, "EffectRemoveBottomLine");
		SimplePool.Preload(effectBallAdd, 2, "EffectBallAdd");
		SimplePool.Preload(effectScoreAdd, 15, "EffectScoreAdd");
		SimplePool.Preload(effectDiamondAdd, 2, "EffectDiamondAdd");

		for (int i = 0; i < blockPrefabs.Count; i++)
			SimplePool.Preload(blockPrefabs[i], 10, blockPrefabs[i].name);

		for (int i = 0; i < effectBreakPrefabs.Count; i++)
			SimplePool.Preload(effectBreakPrefabs[i], 15, effectBreakPrefabs[i].name);

		// Fifty dots spaced 0.3 apart match the 0.3 spacing and 50-dot cap used when the preview
		// is drawn.
		for (int i = 0; i < 50; i++)
		{
			GameObject dotItem = Instantiate(dotPrefab);
			dotItem.transform.SetParent(ballAnchorDots.transform);
			dotItem.transform.localPosition = new Vector3(0f, i * 0.3f, 0.2f);
			dotItem.SetActive(false);
			dots.Add(dotItem);
		}

		// Only one pointer is tracked, because aiming reads Input.mousePosition and mouse button
		// 0.
		Input.multiTouchEnabled = false;
	}

	void LoadAssetBundle()
	{
		bundle = AssetBundle.LoadFromFile(System.IO.Path.Combine(Application.streamingAssetsPath, "mapdata"));
		if (bundle == null)
		{
			DebugLog.Log("Failed to load AssetBundle!");
			return;
		}
		DebugLog.Log("AssetBundle Loaded!");
	}

	public TextAsset GetTextAsset(string path)
	{
		// Asset names are matched in lower case. This needs the bundle from LoadAssetBundle; with
		// a null bundle the call throws.
		path = path.ToLower();
		return bundle.LoadAsset<TextAsset>(path);
	}

	void Start()
	{
		playerInfo.Load();
	}

	public void LoadMap(int map)
	{
		ingameBottomBar.SetState(0);
		currentMap = map;
		// Clears turn, score and undo state before the new map is built.
		Reset();

		RefreshBallAnchorSprite();

		Board.Instance.LoadMap(currentMap);

		// Starting balls grow with the map number: for example, map 250 falls in the 220 to 329
		// band and gets 70.
		if (currentMap < 110)
			ballCount = 50;
		else if (currentMap < 220)
			ballCount = 60;
		else if (currentMap < 330)
			ballCount = 70;
		else if (currentMap < 706)    
			ballCount = 90;
		else
			ballCount = 100;

		ShowBallCountText(true);

		startAnim.gameObject.SetActive(true);

		SoundManager.Instance.PlaySoundFx(SoundName.StartLevel);
	}

	public void RefreshBallAnchorSprite()
	{
		ballAnchorSR.sprite = ballSprites[playerInfo.m_UsingBall];
		Vector3 pos = ballAnchor.transform.position;
		int type = GManager.Instance.playerInfo.m_UsingBall;
		// Ball types 14 and up sit slightly higher, matching the larger 0.22 radius that CastLine
		// uses for the same indices.
		if (type >= 14)
		{
			pos.y = -7.25f;
		}
		else
		{
			pos.y = -7.3f;
		}
		ballAnchor.transform.position = pos;
	}

	public void ShowResult(bool isWin)
	{
		UIManager.Instance.HidePopup(PopupName.PopupSetting);
		UIManager.Instance.HidePopup(PopupName.PopupQuit);
		UIManager.Instance.HidePopup(PopupName.PopupShop);
		UIManager.Instance.HidePopup(PopupName.PopupHowToPlay);

   
		// A first loss offers a continue, and a loss after the continue has been used ends the
		// map. Analytics events are sent only for maps below 100.
		if (!isWin)
		{
			if (!useContinue)
			{
				UIManager.Instance.ShowPopup(PopupName.PopupContinue);
				SoundManager.Instance.PlaySoundFx(SoundName.AskContinue);
			}
			else
			{
				if (currentMap < 100)
				{
					FirebaseAnalytics.LogEvent("failed_level", "level", currentMap.ToString());
				}

				UIManager.Instance.ShowPopup(PopupName.PopupFailed);
				SoundManager.Instance.PlaySoundFx(SoundName.Lose);
			}
		}
		else
		{
			if (currentMap < 100)
			{
				FirebaseAnalytics.LogEvent("complete_level_" + currentMap);
			}

			UIManager.Instance.ShowPopup(PopupName.PopupResult);
			SoundManager.Instance.PlaySoundFx(SoundName.Win);
		}
	}

	public void Restart(bool loadMap = true, float delay = 0f)
	{
		StartCoroutine(coRestart(loadMap, delay));
	}

	IEnumerator coRestart(bool loadMap, float delay)
	{
		yield return new WaitForSeconds(delay);
		// Setting this halts coSpawnBall's loop before the balls are despawned.
		forceMoveBack = true;
		for (int i = 0; i < balls.Count; i++)
		{
			balls[i].ForceDespawn();
		}

		for (int i = 0; i < ballAdds.Count; i++)
		{
			ballAdds[i].ForceDespawn();
		}

		//wait for all balls & ball adds despawned
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();

		if (loadMap)
		{
			// LoadMap calls Reset, which clears forceMoveBack again.
			LoadMap(currentMap);
		}
	}

	/// <summary>
	/// Loads each following map in turn, one per end of frame, until currentMap reaches
	/// GlobalConfig.MAX_LEVEL, leaving that last map loaded.
	/// </summary>
	IEnumerator coNextMap()
	{
		yield return new WaitForEndOfFrame();
		if (currentMap < GlobalConfig.MAX_LEVEL)
		{
			currentMap++;
			Board.Instance.LoadMap(currentMap);
			StartCoroutine(coNextMap());
		}
	}

	void Update()
	{
		Vector2 target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Mouse down arms aiming before the gates below, so a press made while balls are in
		// flight, while more than one popup is listed, or while a UI element is selected is
		// discarded rather than kept.
		if (Input.GetMouseButtonDown(0))
		{
			looking = true;
			tutorial.Hide();
		}

		if (!m_MainRW.IsCompleted())
		{
			looking = false;
			return;
		}

		if (PlayScene.Instance.m_ListPopupOpening.Count > 1)
		{
			looking = false;
			return;
		}

		GameObject go = EventSystem.current.currentSelectedGameObject;
		if (go != null)
		{
			looking = false;
			return;
		}

		if (looking)
		{
			LookingTarget(target);
		}

		if (Input.GetMouseButtonUp(0) && looking)
		{
			foundNextAnchor = false;
			looking = false;
			HideDots();

			Vector3 WorldPoint = target;
			Vector3 pos = WorldPoint - ballAnchor.transform.position;
			// Atan2 measures from +x, so subtracting 90 measures from straight up, with positive
			// angles leaning left. No downward check is needed here because LookingTarget, run
			// just above, already clears looking for such aims.
			float angle = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg - 90f;

			if (angle < -85f)
				angle = -85f;
			if (angle > 85f)
				angle = 85f;

			// For example, angle 30 with ballSpeed 10 gives (-5, 8.66).
			shootDir = Rotate(ballSpeed * Vector2.up, angle);
			shootPos = ballAnchor.transform.position;
			ShowBallCountText(false);

			ingameBottomBar.SetState(2);
			buttonShopBall.interactable = false;


			// Restarting by name resets the 5-second auto speed-up timer for this shot.
			StopCoroutine("coFaster");
			StartCoroutine("coFaster");

			StartCoroutine("coSpawnBall");
		}
	}

	// when player clicking mouse
	void LookingTarget(Vector2 target)
	{
		Vector3 WorldPoint = target;
		Vector3 pos = WorldPoint - ballAnchor.transform.position;

		float angle = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg - 90f;

		// not allow shooting downward
		if (angle >= 90f || angle <= -90f)
		{
			looking = false;
			HideDots();
			return;
		}

		if (angle < -85f)
		{
			angle = -85f;
		}
		if (angle > 85f)
		{
			angle = 85f;
		}

		ballAnchorDots.transform.eulerAngles = new Vector3(0f, 0f, angle);
		Vector3 p1 = ballAnchor.transform.position;
		Vector3 p2 = Rotate(Vector2.up, angle);

		castList.Clear();
		castLength = 0f;
		castList.Add(p1);
		CastLine(p1, p2);

		HideDots();

		int dotIndex = 0;
		if (castList.Count > 1)
		{
			for (int i = 1; i < castList.Count; i++)
			{
				float distance = Vector2.Distance(castList[i], castList[i - 1]);
				// One dot per 0.3 units, truncated: a 1.0-unit segment gets 3 dots at 0, 1/3 and
				// 2/3 of the way. A segment under 0.3 gets none, and its inner loop never runs.
				int dotAmount = (int)(distance / 0.3f);
				float lerpValue = 1f / dotAmount;

				for (int j = 0; j < dotAmount; j++)
				{
					// The 50 preallocated dots cap the preview; once they are used up, every
					// remaining segment's loop breaks at once.
					if (dotIndex < 50)
					{
						dots[dotIndex].SetActive(true);
						Vector3 pos1 = Vector3.Lerp(castList[i - 1], castList[i], lerpValue * j);
						pos1.z = 0.2f;
						dots[dotIndex].transform.position = pos1;
						dotIndex++;
					}
					else
						break;
				}
			}
		}
	}

	/// <summary>
	/// Traces one bounce of the preview: raycast up to 20 units against the Wall layer, back off
	/// from the hit so the ball's centre stays one radius from the wall, then recurse along the
	/// reflected direction.
	/// </summary>
	void CastLine(Vector3 startPoint, Vector3 direction)
	{
		RaycastHit2D hitInfo = Physics2D.Raycast(startPoint, direction, 20f, LayerMask.GetMask("Wall"));
		if (hitInfo)
		{
			Vector3 pos = new Vector3(hitInfo.point.x, hitInfo.point.y, startPoint.z);
			GameObject colliderGO = hitInfo.collider.gameObject;

			float radius = 0.1475f;
			int ownIndex = GManager.Instance.playerInfo.m_UsingBall;
			if (ownIndex >= 14)
			{
				radius = 0.22f;
			}
			Vector3 ballP = (Vector3)hitInfo.point - startPoint;
			Vector3 desiredP;

			// Inward direction of the hit wall, picked by collider name; other names keep the
			// Left-wall value.
			desiredP = Vector3.right;
			if (colliderGO.name == "Top")
			{
				desiredP = Vector3.down;
			}

			if (colliderGO.name == "Left")
			{
				desiredP = Vector3.right;
			}

			if (colliderGO.name == "Right")
			{
				desiredP = Vector3.left;
			}

			if (colliderGO.name == "Bottom")
			{
				desiredP = Vector3.up;
			}


			float angle = Utilss.AngleBetweenVectors(ballP, desiredP);
			// Folding to at most 90 degrees gives the angle between the ray and the wall's inward
			// direction.
			if (angle > 90)
				angle = 180 - angle;

			float radian = angle * Mathf.Deg2Rad;
			float d = Mathf.Cos(radian);
			// Distance along the ray at which the ball would touch the wall: a 60 degree angle has
			// cos 0.5, so radius 0.1475 backs off 0.295 from the hit point.
			float length = radius / d;
			Vector3 secondPoint = pos + (startPoint - pos).normalized * length;
			Vector3 reflectDir = Vector3.Reflect(secondPoint - startPoint, hitInfo.normal);

			castList.Add(secondPoint);
			castLength += Vector2.Distance(secondPoint, startPoint);

			// Recursion ends at 15 traced units, at 10 path points, or when a ray hits no wall
			// within 20 units.
			if (castLength < targetCastLength && castList.Count < 10)
			{
				CastLine(secondPoint, reflectDir);
			}
		}
	}

	void ShowDot()
	{
		for (int i = 0; i < dots.Count; i++)
			dots[i].SetActive(true);
	}

	void HideDots()
	{
		for (int i = 0; i < dots.Count; i++)
			dots[i].SetActive(false);
	}

	/// <summary>
	/// Counter-clockwise rotation by degrees: Rotate(up, 90) gives (-1, 0).
	/// </summary>
	public Vector2 Rotate(Vector2 v, float degrees)
	{
		float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
		float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

		float tx = v.x;
		float ty = v.y;
		v.x = (cos * tx) - (sin * ty);
		v.y = (sin * tx) + (cos * ty);
		return v;
	}

	public Vector2 GetRandomForce()
	{
		// The integer overload of Range excludes the maximum, so the angle is a whole number from
		// -45 to 44.
		float angle = UnityEngine.Random.Range(-45, 45);
		return Rotate(ballSpeed * Vector2.up, angle);
	}

	IEnumerator coSpawnBall()
	{
		// The snapshot is taken before any ball leaves, so Undo restores the board, ball count,
		// anchor and score as they were when this shot was fired.
		undoTiles = Board.Instance.KeepTiles();
		undoBallCount = ballCount;
		undoAnchorPos = ballAnchor.transform.position;
		undoScore = score;

		// Boost balls are spawned too, driving ballCount negative: with 50 balls and 30 boost, 80
		// spawn and ballCount ends at -30, then returns to 50 once all 80 come back.
		int count = ballCount + ballBoostCount;
		for (int i = 0; i < count; i++)
		{
			if (forceMoveBack)
				break;

			ballCount--;
			m_MainRW.AddTask();
			SimplePool.Spawn("Ball", shootPos, Quaternion.identity);

			// Two physics steps between balls space them out along the shot.
			yield return new WaitForFixedUpdate();
			yield return new WaitForFixedUpdate();
		}
	}

	public Vector3 GetAnchorPos(Vector3 ballPos)
	{
		// The first call after a shot moves the anchor to that ball's x at the anchor's fixed y;
		// every later call returns that same spot.
		if (!foundNextAnchor)
		{
			ballPos.y = ballAnchor.transform.position.y;
			ballAnchor.transform.position = ballPos;
			foundNextAnchor = true;
		}
		return ballAnchor.transform.position;
	}

	public Vector3 GetAnchorPos()
	{
		return ballAnchor.transform.position;
	}

	public void PushToBallList(Ball ball)
	{
		balls.Add(ball);
	}

	public void PushToBallAddList(BallAdd ballAdd)
	{
		ballAdds.Add(ballAdd);
	}

	/// <summary>
	/// Called once per returning ball. The block below runs only after the last one, ending the
	/// turn: boost balls are dropped, speed resets, and the board clears used power-ups, scrolls
	/// and removes the iron block.
	/// </summary>
	public void OnBallMoveBackComplete(Ball ball)
	{
		m_MainRW.OnTaskComplete();
		ballCount++;
		ShowBallCountText(true);
		if (m_MainRW.IsCompleted())
		{
			forceMoveBack = false;
			breakCount = 0;

			if (ballBoostCount > 0)
			{
				ballBoostCount = 0;
				ShowBallCountText(true);
			}

			ingameBottomBar.SetState(0);
			buttonShopBall.interactable = true;

			Faster(0);

			Board.Instance.DestroyContactedPowerUp();
			Board.Instance.ScrollDown();
			Board.Instance.DestroyIronBlock();

			foundNextAnchor = false;
			looking = false;
		}
	}

	public void AddBall(int num = 1)
	{
		ballCount += num;
		// While balls are still out, the label is refreshed only once the next anchor has been
		// found, since ShowBallCountText places it at the anchor.
		if (foundNextAnchor)
			ShowBallCountText(true);
	}

	public void AddDiamond(int num)
	{
		SoundManager.Instance.PlaySoundFx(SoundName.Collect);

		playerInfo.m_Diamond += num;
		playerInfo.Save();
	}

	public void AddBooster(BOOST_TYPE boostType, int num)
	{
		int boosterAmount = playerInfo.GetBoostAmount(boostType);
		boosterAmount += num;
		playerInfo.SetBoostAmount(boostType, boosterAmount);

		// Re-runs Setup on every booster button after the stored count changes.
		for (int i = 0; i < buttonBoosters.Count; i++)
		{
			buttonBoosters[i].Setup();
		}
	}

	public void Reset()
	{
		m_MainRW.Reset();
		undoTiles = null;

		ballBoostCount = 0;
		forceMoveBack = false;
		foundNextAnchor = false;
		star = 1;
		score = 0;
		useContinue = false;
		breakCount = 0;

		buttonShopBall.interactable = true;
		Faster(0);

		// The anchor starts at the x of tile (4,0), with the same per-ball-type y as
		// RefreshBallAnchorSprite.
		Vector3 pos = Board.Instance.GetTilePosition(4, 0);
		int type = GManager.Instance.playerInfo.m_UsingBall;
		if (type >= 14)
		{
			pos.y = -7.25f;
		}
		else 
		{
			pos.y = -7.3f;
		}
		ballAnchor.transform.position = pos;

		ShowBallCountText(true);
		scoreBar.Setup();
	}

	public void OnBreakBlock(Block block)
	{
		breakCount++;
		// Scores rise within a turn: three breaks give 10, 20 and 30, for 60 in all.
		int breakBlockScore = breakCount * 10;
		GameObject go = SimplePool.Spawn("EffectScoreAdd", block.gameObject.transform.position, Quaternion.identity);
		go.GetComponent<ScoreText>().SetScore(breakBlockScore);
		AddScore(breakBlockScore);
	}

	public void AddScore(int add)
	{
		score += add;
		scoreBar.Setup();
	}

	void ShowBallCountText(bool show)
	{
		ballCountText.gameObject.SetActive(show);
		// Shows the balls available for the next shot, boost included, 0.4 units above the anchor.
		ballCountText.SetScore(ballCount + ballBoostCount);
		Vector3 pos = ballAnchor.transform.position;
		pos.z = 0.1f;
		pos.y += 0.4f;
		ballCountText.gameObject.transform.position = pos;
	}

	IEnumerator coLighting()
	{
		SimplePool.Spawn("EffectLighting", Vector3.zero, Quaternion.identity);
		// The board change waits 0.25 s after the effect spawns and is followed by CheckWin, as in
		// the other clearing boosters.
		yield return new WaitForSeconds(0.25f);

		SoundManager.Instance.PlaySoundFx(SoundName.Bomb);
		Board.Instance.Lighting();
		Board.Instance.CheckWin();
	}

	IEnumerator coRemoveBottomLine()
	{
		SimplePool.Spawn("EffectRemoveBottomLine", Board.Instance.GetTilePosition(4, 0), Quaternion.identity);
		yield return new WaitForSeconds(0.25f);

		SoundManager.Instance.PlaySoundFx(SoundName.Bomb);
		Board.Instance.RemoveLine(0);
		Board.Instance.CheckWin();
	}

	IEnumerator coAddBall()
	{
		SimplePool.Spawn("EffectBallAdd", ballCountText.transform.position, Quaternion.identity);
		yield return new WaitForSeconds(0.1f);

		SoundManager.Instance.PlaySoundFx(SoundName.Collect);
		// Adds 30 balls to the next shot only; OnBallMoveBackComplete clears them when that shot
		// ends.
		ballBoostCount += 30;
		ShowBallCountText(true);

	}

	public void DoBoost(BOOST_TYPE boostType)
	{
		switch (boostType)
		{
			case BOOST_TYPE.LIGHTING:
				StartCoroutine(coLighting());
				break;

			case BOOST_TYPE.ADDBALL:

				StartCoroutine(coAddBall());
				break;

			case BOOST_TYPE.REMOVE_BOTTOM_LINE:
				StartCoroutine(coRemoveBottomLine());
				break;

			case BOOST_TYPE.PLACE_4_RAYS:
				Board.Instance.Place4Rays();
				break;

			case BOOST_TYPE.IRONBLOCK:
				// The argument pair depends on which side of x = 0 the anchor is on.
				if (ballAnchor.transform.position.x < 0)
				{
					Board.Instance.IronBlock(5, 9);
				}
				else
				{
					Board.Instance.IronBlock(0, 4);
				}
				break;
		}
	}

	void Undo()
	{
		// Spawning stops, all balls are despawned and the ball waiter is reset before the board,
		// ball count, anchor and score are restored.
		if (undoTiles == null)
			return;

		StopCoroutine("coSpawnBall");
		for (int i = 0; i < balls.Count; i++)
			balls[i].ForceDespawn();
		for (int i = 0; i < ballAdds.Count; i++)
			ballAdds[i].ForceDespawn();
		m_MainRW.Reset();
		forceMoveBack = false;
		breakCount = 0;

		Board.Instance.RestoreTiles(undoTiles);
		ballCount = undoBallCount;
		ballAnchor.transform.position = undoAnchorPos;
		score = undoScore;
		scoreBar.Setup();

		ingameBottomBar.SetState(0);
		buttonShopBall.interactable = true;
		Faster(0);
		ShowBallCountText(true);
	}

	public void OnUndo()
	{
		// Undo costs 200 diamonds; a player with fewer is sent to an offer if one is available, or
		// else to the shop's first tab.
		if (playerInfo.m_Diamond >= 200)
		{
			playerInfo.m_Diamond -= 200;
			playerInfo.Save();
			Undo();
		}
		else
		{
			if (playerInfo.IsOfferAvailable())
			{
				UIManager.Instance.ShowPopup(PopupName.PopupOffer);
			}
			else
			{
				PlayScene.Instance.panelShop.openTab = 0;
				UIManager.Instance.ShowPopup(PopupName.PopupShop);
			}
		}
	}

	public void OnBackBalls()
	{
		SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
		Faster(0);
		// Acts once per turn; only balls still shooting are recalled, and the flag also stops
		// coSpawnBall releasing more.
		if (!forceMoveBack)
		{
			forceMoveBack = true;
			for (int i = 0; i < balls.Count; i++)
			{
				Ball ball = balls[i];
				if (ball.IsShooting())
				{
					ball.ForceMoveBack();

				}
			}
		}
	}

	public void OnCancleSlide()
	{
		looking = false;
		HideDots();
	}

	public void OnSlideDown()
	{
		float value = sliderGun.value;
		// Slider 0 to 1 maps to 85 down to -85 degrees: 0 aims furthest left, 0.5 straight up and
		// 1 furthest right. The preview below is built as in LookingTarget.
		float angle = 85 - 170 * value;

		if (angle < -85f)
		{
			angle = -85f;
		}
		if (angle > 85f)
		{
			angle = 85f;
		}

		ballAnchorDots.transform.eulerAngles = new Vector3(0f, 0f, angle);
		Vector3 p1 = ballAnchor.transform.position;
		Vector3 p2 = Rotate(Vector2.up, angle);

		castList.Clear();
		castLength = 0f;
		castList.Add(p1);
		CastLine(p1, p2);

		HideDots();

		int dotIndex = 0;
		if (castList.Count > 1)
		{
			for (int i = 1; i < castList.Count; i++)
			{
				float distance = Vector2.Distance(castList[i], castList[i - 1]);
				int dotAmount = (int)(distance / 0.3f);
				float lerpValue = 1f / dotAmount;

				for (int j = 0; j < dotAmount; j++)
				{
					if (dotIndex < 50)
					{
						dots[dotIndex].SetActive(true);
						Vector3 pos1 = Vector3.Lerp(castList[i - 1], castList[i], lerpValue * j);
						pos1.z = 0.2f;
						dots[dotIndex].transform.position = pos1;
						dotIndex++;
					}
					else
						break;
				}
			}
		}
	}

	public void OnSlideUp(bool valid)
	{
		// Fires the same way as a mouse release in Update, then recentres the slider; an invalid
		// release only recentres it.
		if (valid)
		{
			foundNextAnchor = false;
			looking = false;
			HideDots();

			float value = sliderGun.value;
			float angle = 85 - 170 * value;

			if (angle < -85f)
				angle = -85f;
			if (angle > 85f)
				angle = 85f;

			shootDir = Rotate(ballSpeed * Vector2.up, angle);

			shootPos = ballAnchor.transform.position;
			ShowBallCountText(false);

			ingameBottomBar.SetState(2);
			buttonShopBall.interactable = false;


			StopCoroutine("coFaster");
			StartCoroutine("coFaster");

			StartCoroutine("coSpawnBall");

			sliderGun.value = .5f;
		}
		else
		{
			sliderGun.value = .5f;
		}
	}

	public void OnSwitch()
	{
		SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
		// Toggles the bottom bar between states 0 and 1; entering state 1 recentres the slider to
		// straight up.
		if (ingameBottomBar.currentState == 0)
		{
			ingameBottomBar.SetState(1);
			sliderGun.value = .5f;
		}
		else
		{
			ingameBottomBar.SetState(0);
		}
	}

	public void Continue(int row = 3)
	{
		// Either path uses up the continue. Row 3 clears rows 0 and 1 plus the iron block, and any
		// other value clears only the iron block.
		if (row == 3)
		{
			useContinue = true;
			StartCoroutine(coContinue());
		}
		else
		{
			useContinue = true;
			StartCoroutine(coContinue1());
		}
	}


	IEnumerator coContinue1()
	{
		SimplePool.Spawn("EffectRemoveBottomLine", Board.Instance.GetTilePosition(4, 0) - new Vector2(0, Board.Instance.tileSize), Quaternion.identity);
		yield return new WaitForSeconds(0.25f);

		SoundManager.Instance.PlaySoundFx(SoundName.Bomb);
		Board.Instance.DestroyIronBlock();
		Board.Instance.CheckWin();
	}

	IEnumerator coContinue()
	{
		SimplePool.Spawn("EffectRemoveBottomLine", Board.Instance.GetTilePosition(4, 0), Quaternion.identity);
		SimplePool.Spawn("EffectRemoveBottomLine", Board.Instance.GetTilePosition(4, 1), Quaternion.identity);
		SimplePool.Spawn("EffectRemoveBottomLine", Board.Instance.GetTilePosition(4, 0) - new Vector2(0, Board.Instance.tileSize), Quaternion.identity);
		yield return new WaitForSeconds(0.25f);

		SoundManager.Instance.PlaySoundFx(SoundName.Bomb);
		Board.Instance.RemoveLine(0);
		Board.Instance.RemoveLine(1);
		Board.Instance.DestroyIronBlock();
		Board.Instance.CheckWin();
	}

	public void Faster(int faster)
	{
		// 0 normal 
		// 1 2x
		// 2 3x
		if (faster == 0)
		{
			// Dropping to normal speed restarts the auto speed-up timer.
			spriteFaster.SetActive(false);
			StopCoroutine("coFaster");
			StartCoroutine("coFaster");
		}
		else
		{
			spriteFaster.SetActive(true);
		}

		// WaitForSeconds runs on scaled time, so this also shortens every timed wait in the
		// coroutines.
		Time.timeScale = faster + 1;
		buttonFaster.SetState(faster);
	}

	IEnumerator coFaster()
	{
		// Every 5 scaled seconds while the speed button is shown: at state 0 it switches to 3x for
		// another 5 scaled seconds, about 1.7 real seconds, then back to normal, which restarts
		// the timer. At any other state it only restarts the timer.
		yield return new WaitForSeconds(5f);

		if (buttonFaster.gameObject.activeInHierarchy)
		{
			if (buttonFaster.state == 0)
			{
				Faster(2);
				yield return new WaitForSeconds(5f);
				if (buttonFaster.gameObject.activeInHierarchy)
				{
					Faster(0);
					StopCoroutine("coFaster");
					StartCoroutine("coFaster");
				}
			}
			else
			{
				StopCoroutine("coFaster");
				StartCoroutine("coFaster");
			}
		}

		yield return null;
	}
}
