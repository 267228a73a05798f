/*
 * Runs the cat-stacking round. Each Fire1 release spawns one cat at the producer, and spawning
 * stays off until EnableProduceCat runs while health remains. Cats passed to AddToCatList wait in
 * catCache until the next Update merges them into CatList. CatList holds at most Threshold cats,
 * and its first entry is the pivot that every other cat swings around. Each merge recomputes the
 * swing width from how far the stack has drifted sideways and raises the shown height, which may
 * end the round in success. LossOneHealthPoint ends it in failure at zero, and Retry tears the
 * stack down and restores the counters.
 */
using UnityEngine;
using DORVARA;
using System.Collections;
using System.Collections.Generic;

public class SceneController : MonoBehaviour {
	/// <summary>
	/// These are the notification names registered in InitNoticatioObserver; each string equals the
	/// name of a public method at the end of this class.
	/// </summary>
	public static string SCENECONTROLLER_NOTIFICATION_LOADNEXTLEVEL = "LoadNextLevel";
	public static string SCENECONTROLLER_NOTIFICATION_SHARETOWX = "ShareToWX";
	public static string SCENECONTROLLER_NOTIFICATION_BACKTOMENU = "BackToMenu";
	public static string SCENECONTROLLER_NOTIFICATION_RETRY = "Retry";

	/// <summary>
	/// This is the swing state shared by RotateCat. It is still only on the first call, the field's
	/// default, and then alternates between movingRight and movingLeft.
	/// </summary>
	enum Statues
	{
		still,
		movingRight,
		movingLeft
	}

	void Start(){

		playUIController = PlayUI.GetComponent<PlayUIController>();
		InitNoticatioObserver();
		TestOnEndlessEndPanel();
	
	}

	void TestOnEndlessEndPanel(){
		GlobalGameManager ggm = GlobalGameManager.Instance;
		ggm.CurrentChapterId = GlobalDefine.ENDLESS_MODE_CHAPTER_ID;
		MissionRecord mr = new MissionRecord();
		mr.CurrentRecord = 1000;
		mr.BestRecord = 1000;
		EndlessEndPanelController controller = EndlessEndPanel.GetComponent<EndlessEndPanelController>();
		controller.Show(mr);

	}

	private void InitNoticatioObserver(){
		NotificationCenter.DefaultCenter.AddObserver(this, SCENECONTROLLER_NOTIFICATION_LOADNEXTLEVEL);
		NotificationCenter.DefaultCenter.AddObserver(this, SCENECONTROLLER_NOTIFICATION_SHARETOWX);
		NotificationCenter.DefaultCenter.AddObserver(this, SCENECONTROLLER_NOTIFICATION_BACKTOMENU);
		NotificationCenter.DefaultCenter.AddObserver(this, SCENECONTROLLER_NOTIFICATION_RETRY);
	}

	public Camera CurrentCamera;
	public GameObject CatPrefab;
	public GameObject CatProducer;
	public GameObject CatProducerAnchor;
	public GameObject PlayUI;
	public bool IsInfiniteMode;

	/// <summary>
	/// Cats are kept bottom to top, and index 0 is the base and pivot. Once Count reaches
	/// Threshold, the list keeps that size by dropping its bottom cat.
	/// </summary>
	private List<GameObject> CatList = new List<GameObject>();
	private Queue<GameObject> CatQueue = new Queue<GameObject>();
	/// <summary>
	/// Update reads this gate. It is cleared after each spawn, at game over and at success, so at
	/// most one cat is spawned per enable.
	/// </summary>
	private bool canProduceCat = true;
	private GameObject currentObject;
	private float distance;
	private Statues currentStatu;
	private float originalBaseCatX;
	private GameObject baseCat;
	private PlayUIController playUIController;
	private float originalCameraPositionY;
	public int HealthPoints = 3;
	public GameObject EndlessEndPanel;

	public int Threshold = 8;
	/// <summary>
	/// The shown height is catCount times MetersPerCat; with 20 and a target of 200, the tenth
	/// merged cat triggers success.
	/// </summary>
	public int TargetHeight = 200;
	public int MetersPerCat = 20;
	public float MaxRotationRange = 30f;
	public float MaxRotationSpeed = 50f;
	public float CameraSpeed = 1.03f;
	public float BaseRotationRange = 5f;
	public float BaseRotaSpeed = 5f;
	private float RotaSpeed= 5f;
	private float rotationRange = 5f;

	private float rotationFactor;

	private GameObject lastCat;

	/// <summary>
	/// A cat waiting to be merged; a non-null value makes the next Update run RerecognizeCatlist.
	/// </summary>
	private GameObject catCache;
	private int catCount = 0;
	/// <summary>
	/// The running sum of each new top cat's x offset from the first base cat's x; its absolute
	/// value widens the swing.
	/// </summary>
	private float totalDifference = 0;
	public int highBouns = 0;
	/// <summary>
	/// Each frame spawns on input, merges any waiting cat, moves the camera and then swings cats 1
	/// to Count-1 around the base. The base at index 0 never rotates.
	/// </summary>
	void Update () {

		if(canProduceCat){
			ProduceCat();
		}

		if(catCache != null){
			RerecognizeCatlist();
		}

		adjustCameraPosition();
	
		if(CatList.Count > 1){
			for(var i = 1; i < CatList.Count; ++i){
				RotateCat(CatList[i]);
			}
		}

		if (Input.GetKey (KeyCode.Escape)) {
			Application.Quit();
		}

	}

	void ProduceCat(){
		bool isFireUp = Input.GetButtonUp("Fire1");

		if(isFireUp){
			GameObject catObject = Instantiate(CatPrefab) as GameObject;
			CatController catController = catObject.GetComponent<CatController>();
			catController.GameController = this.gameObject;
			if(CatList.Count == 0){
				catController.IsBase = true;
			}
			Vector3 catProducerPositon = this.CatProducer.transform.position;

			catObject.transform.position = catProducerPositon;

			DisableProduceCat();
		}

	}

	void DisableProduceCat(){
		canProduceCat = false;
	}

	void EnableProduceCat(){
		// Spawning is refused while HealthPoints is zero or below, so it cannot resume after
		// GameOver.
		if(HealthPoints > 0){
			canProduceCat = true;
		}
	}


	void AddToCatList(GameObject catObject){
		catCache = catObject;
		// Only the first cat of a run records originalBaseCatX. The value stays fixed after the
		// window drops that cat, so drift is measured from where the stack started.
		if(CatList.Count == 0){
			originalBaseCatX = catObject.transform.position.x;
		}

	}

	void RerecognizeCatlist(){
		print("Catlist Count"+CatList.Count);
		print("Threshold"+Threshold);

		print("Euler Angle Z"+catCache.transform.eulerAngles.z);
		// With Threshold 8 and 8 cats, index 0 is destroyed, indices 1 to 7 move down to 0 to 6
		// and the new cat goes into index 7, so Count stays 8.
		if(CatList.Count >= Threshold){
			for(var i = 0; i < CatList.Count - 1; i++){
				if(i==0){
					Destroy(CatList[i]);
					CatList[i] = CatList[i+1];
				}else{
					CatList[i] = CatList[i+1];
				}

			}
			CatList[CatList.Count - 1] = catCache;
		}
		else{
			CatList.Add(catCache);
		}

		// The base is read again after every merge because the window may have shifted a new cat
		// into index 0.
		baseCat = CatList[0];
		// The new cat copies the rotation of the cat below it, so it joins the swing at that
		// angle. With only two cats, the cat below is the non-swinging base, so nothing is copied.
		if(CatList.Count > 2){
			AdjustRotation(CatList[CatList.Count - 2],CatList[CatList.Count - 1]);
		}
		if(CatList.Count > 1){
			CalculateDifference(CatList[CatList.Count - 1]);
		}
		catCache = null;
		// This runs before catCount++, so the bonus test inside sees the count of cats merged
		// before this one.
		CaluclateRotationRange();
		catCount++;
		playUIController.ShowCurrentHeight( catCount * MetersPerCat);

		if(catCount * MetersPerCat >= TargetHeight){
			ShowSuccessPanel();
		}
	}

	void AdjustRotation(GameObject target, GameObject obj){
		obj.transform.eulerAngles = new Vector3(target.transform.eulerAngles.x, target.transform.eulerAngles.y, target.transform.eulerAngles.z);
	}

	void CalculateDifference(GameObject obj){
		float x = obj.transform.position.x - originalBaseCatX;
		totalDifference += x;
		print("X difference "+x);
		print("Total difference "+ totalDifference );
	}

	void CaluclateRotationRange(){
		// highBouns rises when the pre-increment count is 9, 13, 17 and so on, which adds one
		// degree to the range every four cats past the eighth.
		if(catCount > 8 && catCount % 4 == 1){
			highBouns++;
		}

		// For example, base 5, totalDifference -2.5 and highBouns 1 give range 8.5 and speed 25.5.
		// A range of 20 would give speed 60, which is cut to 50. Speed is derived before the range
		// is clamped.
		rotationRange = BaseRotationRange + Mathf.Abs(totalDifference) + highBouns;
		RotaSpeed = rotationRange * 3;

		if(rotationRange > MaxRotationRange){
			rotationRange = MaxRotationRange;
		}

		if(RotaSpeed > MaxRotationSpeed){
			RotaSpeed = MaxRotationSpeed;
		}


		print("Rotation Speed "+ RotaSpeed);
		print("Rotation Range:"+ rotationRange);
	}


	float CalculateRationFactor(){
		float x1 = baseCat.transform.position.x;
		float x2 = lastCat.transform.position.x;
		return Mathf.Abs((x2 - x1)/(baseCat.transform.lossyScale.x / 2));
	}

	/// <summary>
	/// Once four cats are stacked, the camera climbs at CameraSpeed units per second until it
	/// reaches the y of the fourth cat from the top plus distance. It never moves down, and it
	/// halts while timeScale is 0.
	/// </summary>
	void adjustCameraPosition(){
		if(CatList.Count >= 4){
			GameObject lastObject = CatList[CatList.Count - 4];
			float targetY = lastObject.transform.position.y + distance;

			if(CurrentCamera.transform.position.y < targetY){
				CurrentCamera.transform.Translate(Vector3.up * CameraSpeed * Time.deltaTime);
			}
		}
	}

	void RotateCat(GameObject cat){
		RotaSpeed = GetRotationSpeed(cat.transform.eulerAngles.z);
		// currentStatu is one field for all swinging cats, so a flip made while handling one cat
		// applies to every cat handled after it. Positive angles about Vector3.back lower z
		// through 0, and negative ones raise it. A flip frame does not rotate.
		switch(currentStatu){
		case Statues.still:
			cat.transform.RotateAround(baseCat.transform.position,Vector3.back, RotaSpeed * Time.deltaTime);
			currentStatu = Statues.movingRight;
			break;
		case Statues.movingRight:
			// With range 5, movingRight flips once z drops into 6 to 355. The extra degree keeps a
			// cat that just stopped moving left at about 5.2 from flipping straight back.
			if(cat.transform.eulerAngles.z <= 360 - rotationRange && cat.transform.eulerAngles.z >= rotationRange + 1){
				currentStatu = Statues.movingLeft;
			}else{
				cat.transform.RotateAround(baseCat.transform.position,Vector3.back, RotaSpeed * Time.deltaTime);
			}
			break;
		case Statues.movingLeft:
			// This mirrors the check above: with range 5, it flips once z rises into 5 to 354, and
			// a cat that just stopped moving right at about 354.8 keeps moving.
			if(cat.transform.eulerAngles.z >= rotationRange && cat.transform.eulerAngles.z <= 360 - rotationRange - 1){
				currentStatu = Statues.movingRight;
			}else{
				cat.transform.RotateAround(baseCat.transform.position,Vector3.back, -RotaSpeed * Time.deltaTime);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Speed in degrees per second is range minus the cat's offset from z 0, with a floor of 1, so
	/// cats slow toward the edges. With range 5, z 0 gives 5, z 2 or 358 gives 3, and z 4.5 or any
	/// z outside the window gives 1.
	/// </summary>
	float GetRotationSpeed(float zEulerAngle){
		float distance = 0;
		if(zEulerAngle >= 360 - rotationRange && zEulerAngle <= 360){
			distance = zEulerAngle - (360 - rotationRange);
		}
		if( zEulerAngle >= 0 && zEulerAngle <= rotationRange){
			distance = rotationRange - zEulerAngle;
		}

		if(distance <= 1){
			distance = 1;
		}
		return distance;
	}

	/// <summary>
	/// The UI is updated before the zero check. Only the exact step to zero calls GameOver, so
	/// later calls below zero do not repeat it.
	/// </summary>
	public void LossOneHealthPoint(){
		HealthPoints--;
		print("Health Points: "+HealthPoints);
		playUIController.ShowHealthPoints(HealthPoints);
		if(HealthPoints == 0){
			GameOver();
		}
	}

	void GameOver(){
		print("Game Over!");
		canProduceCat = false;
		// Freezing timeScale also stops the deltaTime-driven swing and camera climb until Retry
		// sets it back to 1.
		Time.timeScale = 0f;
		playUIController.ShowFailPanel();


	}

	void ShowSuccessPanel(){
		MissionRecord mr = new MissionRecord();
		mr.Message = "Example Message Hello!";
		mr.StarNumber = 2;
		mr.PicName = "Pisa";
		canProduceCat = false;
		Time.timeScale = 0f;
		playUIController.ShowSuccessPanel(mr);
	}


	public void LoadNextLevel(){

	}
	public void ShareToWX(){

	}
	public void BackToMenu(){

	}
	/// <summary>
	/// The run is reset in place: camera height, background, height label, health and stack. Health
	/// and the heart display are both set to 3, and spawning resumes 0.5 s later through TaskUtil.
	/// </summary>
	public void Retry(){

		// A cat still waiting to be merged is dropped, so it does not enter the new run's list.
		catCache = null;

		Vector3 cameraPosition = CurrentCamera.gameObject.transform.position;
		cameraPosition.y = originalCameraPositionY;
		CurrentCamera.gameObject.transform.position = cameraPosition;
		// Send Notification to reset background;
		NotificationCenter.DefaultCenter.PostNotification(this, Parallax.PARALLAX_NOTIFICATION_RESET);
		
		playUIController.ShowCurrentHeight(0);

		playUIController.ShowHealthPoints(3);
		HealthPoints = 3;

		// Every stacked cat, the base included, is destroyed before the list is replaced.
		for(int i = 0; i < CatList.Count; i++){

			Destroy(CatList[i]);
		}
		// The list is rebuilt and the sway built up by the last run is cleared, so the next run
		// starts from the base rotation range.
		CatList = new List<GameObject>();
		catCount = 0;
		totalDifference = 0;
		highBouns = 0;
		Time.timeScale = 1f;
		
		TaskUtil.Instance.Execute(delegate(){ canProduceCat = true;}, 0.5f, false);
	}
}
