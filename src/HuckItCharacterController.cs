using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class HuckItCharacterController : MonoBehaviour {
	public Transform innerHuckItCharacter; //. The inner child character which is rotated based on user input
	public float maxSpeed = 6; //. The max velocity the character can reach
	public float jumpSpeed = 8; //. The vertical velocity when jump occurs
	public float gravity = 20; //. The global gravity applied to body
	public float rotateSpeed = 3; //. The rotate speed based on tilt
	[Range(0.1f,10f)]public float speedIncreaseStep = 1f; //. The speed at which velocity increases when on ground
	public Curve speedIncreaseCurve; //. The speed at which velocity increases when on ground	
	public GameObject huckItCharacterRagdoll; //. The ragdoll when character crashes
	public bool isDebug; //. Debug mode enable/disable
	public Transform camTrasnform; //. The camera trasnform
	public Transform initialCamPosition; //. The initial position of camera
	public Transform targetCamPosition; //. The target position of camera
	public Transform wrongJumpCamPosition; //. The camera position for wrong Jump
	public Curve camSmoothingCurve; //. Ease curve to smooth camera transition
	[Range(0,1f)]public float iceFriction = 0.02f; //. Determines the friction to slow down the character
	[Range(0.1f,10f)]public float raycastDistance = 0.2f;
	public static bool isCrashed; //. Checks if the character is crashed?
	public Transform flipObject;//. The object for Character to flip
	public static bool canPlayerMove; //. Checks if player can move
	public Transform particles; //. Particles below the trail of skateboard
	int fallSpeed;//. Used to control falling when jumped
	public Transform camTurnPosition;//. The target parent Transform for camera when jumped
	public static bool canJump; //. Checks if player can jump
	public Transform HeadCollider;//. The collider attached to player's head
	public static bool showReplay; //. Shows/Hides the Replay Button
	public GUISkin mySkin;//. The Skin used for OnGUI buttons
	public bool rightFlip;//. Bool for Right type flip
	public bool reverseFlip;//. Bool for Reverse type flip
	int speedCounter;//. Slows down the speed of the character
	public Transform camPosition1;//. Parent Transform for camera when not jumped
	public Transform camPosition2;//. Parent Transform for camera when jumped
	bool camFlag;//. Checks if the camera target is reached or not?
	bool startSki;//. Checks if the character has started skiing or not?
	int counter;//. Counter to check if the character is jumped or not?
	bool notJumped;//. Checks if the character is not jumped?
	float scrollValue;//. The cam scroll value
	float tempScrollValue;//. Temporary cam scroll value
	bool isApplyWindFactor;//. Checks if wind factor is applied
	private Vector3 moveDirection = Vector3.zero; //. Driving force in different directions
	public Vector3 windFactor = Vector3.zero;//. The driving wind after character jumped/started
	public static HuckItCharacterController instance = null;//. Used for singleton
	private Transform thisTransform;
	private CharacterController controller;
	private float speedDisplacement;//. Applies speed to body
	private float speed;
	private RaycastHit hit; //. Raycast used to align character to surface
	private Vector3 surfaceNormal;
	private Vector3 forwardRelativeToSurfaceNormal;
	private bool isJumped;// Checks if character is jumped or not
	private GameObject ragdollClone;//. The ragdoll clone object which is applied velocity after crash
	private bool isJump;//. Checks if the character is jumped after pressing 'jump' button
	private bool isSmallJump;//. Checks if the small jump is executed
	private float accelerationInput;//. Accleration of character (either on bank or during jump)
	void Awake () {
		// Singleton reference; the last instance to run Awake is the one other scripts reach.
		instance = this;
	}
	void Start () {
		scrollValue = .5f;
		rightFlip = reverseFlip = false;
		startSki = false;
		// Starting at 10 means one more level-tilt frame passes the "counter > 10" check and sends
		// the camera home.
		counter = 10;
		showReplay = false;
		canJump = false;
		fallSpeed = 1;
		controller = GetComponent<CharacterController>();
		thisTransform = transform;
		HuckItAnimationController.Instance.InitialStart();
		canPlayerMove = true;
		HuckItCamera.Instance.SetCameraTarget(initialCamPosition);
		HuckItCamera.Instance.start = true;
		// isCrashed is static, so it survives the scene reload; it is cleared only when Reset
		// stored the restart flag before reloading.
		if(PlayerPrefs.GetString("isRestart") == "true")
			isCrashed = false;
	}
	void Update () {
		if(canPlayerMove){			
			CheckForSpeed();
			ControlCharacterInputRotation();
			MoveCharacter();
			InAirMovement();
		}
		CorrectCharacterFaceRelativeToSurface();		
		ApplyWindFactor();
		if(Input.GetKeyDown(KeyCode.Escape))
		   	Reset();
		if(Input.GetKeyDown(KeyCode.C)){
		}
	}
	void OnScroll(){			
	}
	/// <summary>
	/// Flip the specified snowboarder.
	/// </summary>
	private void Flip(){		
			if(rightFlip)			{
				// Right flips turn at 400 degrees per second, twice as fast as reverse flips.
				transform.Rotate(Vector3.right * Time.deltaTime *400);
				// A dot of 0.9 or more means the board is within about 26 degrees of flipObject's
				// up, so the flip stops near upright.
				if(Vector3.Dot(transform.up, flipObject.up) >= .9){
					print("false");
					rightFlip = false;
				}
			}
			if(reverseFlip){
				transform.Rotate(-Vector3.right * Time.deltaTime *200);
				if(Vector3.Dot(transform.up, flipObject.up) >= .9){
					print("false2");
					reverseFlip = false;
				}
			}	
	}
	/// <summary>
	/// Ins the air movement.
	/// </summary>
	void InAirMovement(){
		if(isJumped){			
			if(!rightFlip && !reverseFlip){
				// A new flip starts only when none is running; forward or back tilt beyond ±0.6
				// picks the direction.
				if(Utility.GetAccelerationInput().y < -.6f){
					reverseFlip = true;
					rightFlip = false;
				}
				else if(Utility.GetAccelerationInput().y > .6f){
						reverseFlip = false;
						rightFlip = true;
					}
			}
			Flip();
			// Sideways tilt beyond ±0.3 rolls the rider in the air at 40 degrees per second per
			// unit of tilt.
			if(Utility.GetAccelerationInput().x >.3f || Utility.GetAccelerationInput().x < -.3f)	
				transform.Rotate(-Vector3.forward * Utility.GetAccelerationInput().x * Time.deltaTime * 40f);
			SetCamPosAndRotation(targetCamPosition);
		}
		if(!isCrashed	&& !isJumped){
			// Counts consecutive frames of near-level tilt; any real tilt resets it and leaves
			// idle.
			if(Utility.GetAccelerationInput().x < .1 && Utility.GetAccelerationInput().x > -.1)
				counter += 1;
			else {
				counter = 0;
				HuckItAnimationController.Instance.Idle(false);
			}
			if(counter > 10 && !notJumped)
				SetCamPosAndRotation(initialCamPosition,2f);			
		}
	}
	/// <summary>
	/// Reset the scene
	/// </summary>
	public void Reset ()
	{
		PlayerPrefs.SetString("isRestart","true");
		Application.LoadLevel(0);
		
	}
	void SetCamPosAndRotation(Transform Target, float speed = 1){		
	}
	void LateUpdate(){
	}
	void OnGUI () {
		GUI.skin = mySkin;
			// Presses are ignored while a jump is already pending.
			if(GUI.Button(new Rect(Screen.width - 200,Screen.height - 80,200,80), "JUMP") && !isJump){
				isJump = true;
			}
		if(GUI.Button(new Rect(Screen.width - 200 , 10 , 200, 80), "Restart") ){
			Reset();
		}
	}
	void OnControllerColliderHit (ControllerColliderHit colliderHit) {
		if (colliderHit.gameObject.CompareTag("SnowTerrain")) {
			if(isJumped || notJumped){
				// Shows the replay button 2 seconds after any terrain touchdown that follows a
				// jump or a fall off an edge.
				Invoke("ShowReplayButton",2f);
				isJumped = false;
				gravity = 20;
				fallSpeed = 1;
				speedDisplacement = 0f;			
				if(!isCrashed)
					SetCamPosAndRotation(initialCamPosition);
				// A dot below 0.8 means the body is more than about 37 degrees off flipObject's up
				// on touchdown, which counts as a crash.
				if(Vector3.Dot(flipObject.up , transform.up) < .8)
					SyncCharacterToRagdoll();
			}
		} else if (colliderHit.gameObject.CompareTag("Boulder") || colliderHit.gameObject.CompareTag("Trees")){
			// This guard, and the one inside SyncCharacterToRagdoll, keeps repeated contacts from
			// spawning more than one ragdoll.
			if(!isCrashed){
				SyncCharacterToRagdoll();
				speedDisplacement = 0f;	
			}
		}
		if (colliderHit.gameObject.CompareTag("SnowTerrain") && isSmallJump) {
			isSmallJump = false;
			gravity = 20;
			fallSpeed = 1;
			HuckItAnimationController.Instance.SmallJumpLand();
		}	
	}
	void ShowReplayButton(){
		showReplay = true;
	}
	void Idle(){
		HuckItAnimationController.Instance.Idle(false);
	}
	/// <summary>
	/// Checks the character's speed
	/// </summary>
	void CheckForSpeed(){
		if(!startSki && Utility.GetTouchState()){
				Invoke("Idle",.955f);
				// The first touch gives one speedIncreaseStep at once; after that, each frame
				// without braking tilt adds another step up to maxSpeed.
				speedDisplacement = Mathf.Clamp(speedDisplacement + speedIncreaseStep, 0, maxSpeed );
				startSki = true;
				HuckItAnimationController.Instance.StartSki();			
		}
		if(Utility.GetAccelerationInput().x >.3 || Utility.GetAccelerationInput().x < -.3){
			// Tilting past ±0.3 brakes hard: with iceFriction 0.02 that removes 2.4 per frame,
			// clamped at 0.
			speedDisplacement = Mathf.Clamp(speedDisplacement - iceFriction*120 , 0, maxSpeed );
		}
		else
			if(startSki){speedDisplacement = Mathf.Clamp(speedDisplacement + speedIncreaseStep, 0, maxSpeed );}
		// Speed eases toward speedDisplacement at 0.5 per second, so at 60 fps each frame closes
		// about 0.8% of the gap and the rider builds speed gradually.
		speed = Mathf.Lerp(speed, speedDisplacement, Time.deltaTime * 0.5f);	
	}
	void MoveCharacter(){
		if (controller.isGrounded) {			
			if(!isJumped){
				// The small downward part keeps the CharacterController pressed onto the slope so
				// isGrounded stays true; the direction follows the inner character's facing and is
				// scaled by speed.
				moveDirection = new Vector3(0,-.25f,1f);
				moveDirection = innerHuckItCharacter.TransformDirection(moveDirection);
				moveDirection *= speed;
			}			
			// A full jump needs canJump; without it a pending button press falls through to the
			// small jump below.
			if(Utility.GetAccelerationInputForJump() || isJump){
				if(canJump){					 
						HuckItAnimationController.Instance.Jump();
						HuckItAnimationController.Instance.InAirHandMoveStart();
						// Clearing isJump here stops the small-jump branch from also firing in the
						// same frame.
						isJump = false;
						moveDirection.y = jumpSpeed;
						isJumped = true;
						SetRandomWindFactor();
						isApplyWindFactor = true;
						// Heavier gravity and a fallSpeed of 3 triple the whole move, not only the
						// fall, until landing puts them back to 20 and 1.
						gravity = 30;
						fallSpeed = 3;
						HeadCollider.gameObject.SetActive(true);
						// The head collider stays active for 3.5 seconds after a full jump.
						Invoke("StopHeadCollider",3.5f);
						canJump = false;
				}				
			}
			if(isJump){
				// With the default jumpSpeed of 8 this is only 0.08 upward, a hop that plays the
				// small-jump animation.
				moveDirection.y = jumpSpeed * 0.01f;
				isSmallJump = true;
				isJump = false;
				HuckItAnimationController.Instance.SmallJump();
			}
		}
		// Gravity is applied every frame, even when grounded, which keeps the controller in
		// contact with the ground.
		moveDirection.y -= gravity * Time.deltaTime;
		if(!isCrashed)
			controller.Move(moveDirection * Time.deltaTime * fallSpeed);
	}
	void StopHeadCollider(){
		HeadCollider.gameObject.SetActive(false);
	}
	/// <summary>
	/// Controls the rotation of character
	/// </summary>
	private void ControlCharacterInputRotation(){
		if (controller.isGrounded) {
			float accelerationInputTemp = Utility.GetAccelerationInput().x *
				 Mathf.Clamp(UIManager.Instance.inGameView.sensitivitySlider.value,.35f,1);
			if(accelerationInputTemp > .3f || accelerationInputTemp < -.3f)
				innerHuckItCharacter.Rotate(0,accelerationInputTemp*rotateSpeed,0);
			// Smooths the tilt sent to the animator so the lean does not snap.
			accelerationInput = Mathf.Lerp(accelerationInput, accelerationInputTemp, Time.deltaTime * 3f);
			HuckItAnimationController.Instance.SetTiltFactor(accelerationInput);
		}
	}
	void CorrectCharacterFaceRelativeToSurface(){
		if (Physics.Raycast(transform.position,-Vector3.up,out hit,raycastDistance)) {
			if(isJumped || notJumped){
				if (hit.transform.CompareTag("SnowTerrain")){
					if(isApplyWindFactor)
						isApplyWindFactor = false;
					startSki = false;
					speedDisplacement = 0f;
					HuckItAnimationController.Instance.Land();
					HuckItAnimationController.Instance.InAirHandMoveStop();
					if(notJumped)
						SetCamPosAndRotation(initialCamPosition,2f);
				}
			}		
			surfaceNormal = hit.normal;
			// Crossing right with the surface normal gives a forward direction lying along the
			// slope, and the board is eased toward it.
			forwardRelativeToSurfaceNormal = Vector3.Cross(innerHuckItCharacter.right, surfaceNormal);
			Quaternion targetRotation = Quaternion.LookRotation(forwardRelativeToSurfaceNormal,
			                                                    surfaceNormal);
			innerHuckItCharacter.rotation = Quaternion.Lerp(innerHuckItCharacter.rotation, targetRotation, Time.deltaTime*2.0f);
		}
		
		else if(!isJump && !controller.isGrounded && !notJumped && !isSmallJump){
			notJumped = true;
			HuckItAnimationController.Instance.WrongJump();
			HuckItAnimationController.Instance.InAirHandMoveStart();
			StartCoroutine(ProcessCamTransition(wrongJumpCamPosition,2f));
		}
	}
	void ApplyWindFactor(){
		if(isApplyWindFactor){			
			// Wind turns the rider only while the player is not tilting past ±0.3.
			if(Utility.GetAccelerationInput().x < .3f && Utility.GetAccelerationInput().x >-.3f){
				transform.Rotate(windFactor * Time.deltaTime);
			}
		}
	}
	void LookCharacterRagdollIf(){
	}
	public void SyncCharacterToRagdoll() {
		if(!isCrashed){
			isCrashed = true;
			isJumped = false;
			// The live character is hidden, and the ragdoll is spawned at the same place and
			// rotation and parented here.
			innerHuckItCharacter.gameObject.SetActive(false);
			ragdollClone = Instantiate(huckItCharacterRagdoll,innerHuckItCharacter.position, innerHuckItCharacter.rotation) as GameObject;
			ragdollClone.transform.parent = thisTransform;
			// The camera follows a point under the ragdoll pelvis; this depends on the prefab's
			// bone path.
			HuckItCamera.Instance.SetCameraTarget(ragdollClone.transform.Find("Bip001/Bip001 Pelvis/InitialCamPosition").transform);
			// The copy makes the ragdoll start in the character's current pose before the forward
			// impulse of 5.
			CopyTransforms(innerHuckItCharacter,ragdollClone.transform);
			 ragdollClone.transform.Find("Bip001/Bip001 Pelvis").GetComponent<Rigidbody>().AddForce(thisTransform.forward*5 , ForceMode.Impulse);
		}
	}
	/// <summary>
	/// Copies local transforms recursively, matching children by name; a child missing in dest
	/// skips that whole branch.
	/// </summary>
	void CopyTransforms(Transform src, Transform dest) {
		if(!src)
			return;
		if(!dest)
			return;
		dest.localPosition = src.localPosition;
		dest.localRotation = src.localRotation;
		dest.localScale = src.localScale;
		foreach(Transform child in src) {
			var completeName = child.name;
			Transform currentChild = dest.Find(completeName);
			if(currentChild){ 
				CopyTransforms(child, currentChild);
			}
		}
	} 
	void DeatachCam(){
	}
	void SetRandomWindFactor(){
		// The int overload of Random.Range returns -15 to 14 degrees per second on x and z.
		windFactor = new Vector3(Random.Range(-15,15),0,Random.Range(-15,15));
	}
	IEnumerator SetCamAngle(float time,bool toTarget = true){
		float i = 0;
		// Each coroutine runs for about time seconds; on the last frame i can pass 1 before the
		// loop ends.
		float rate = (1 / time);
		while(i < 1){
			 i += Time.deltaTime * rate;
			if(toTarget){
				camTrasnform.position = Vector3.Lerp(initialCamPosition.position,targetCamPosition.position,camSmoothingCurve.curve.Evaluate(i));
				camTrasnform.rotation = Quaternion.Lerp(initialCamPosition.rotation,targetCamPosition.rotation,camSmoothingCurve.curve.Evaluate(i));
				}
			else {
				camTrasnform.position = Vector3.Lerp(targetCamPosition.position,initialCamPosition.position,camSmoothingCurve.curve.Evaluate(i));
				camTrasnform.rotation = Quaternion.Lerp(targetCamPosition.rotation,initialCamPosition.rotation,camSmoothingCurve.curve.Evaluate(i));
			}
			yield return 0;
		}
	}
	IEnumerator MoveCamUp(float time){
		float i = 0;
		float rate = (1 / time);
		Vector3 initailCamPos = camTrasnform.position;
		// Raises the camera 8 units above where it started.
		Vector3 upTargetPos = camTrasnform.position + Vector3.up *8;
		while(i < 1){
			i += Time.deltaTime * rate;
			camTrasnform.position = Vector3.Lerp(initailCamPos,upTargetPos,camSmoothingCurve.curve.Evaluate(i));
			yield return 0;
		}
	}
	IEnumerator ProcessCamTransition(Transform target, float time){
		float i = 0;
		float rate = (1 / time);
		while(i < 1){
			i += Time.deltaTime * rate;
			yield return 0;
		}
	}
	IEnumerator ProcessSkidAfterLand(){
		float i = 0;
		float rate = 0.5f;
		while(i < 1){
			i += Time.deltaTime * rate;
			speedDisplacement = Mathf.Clamp(speedDisplacement - iceFriction*10 , 0, maxSpeed );
			HuckItAnimationController.Instance.SetTiltFactor(Mathf.Lerp(0,1,i));
			yield return 0;
		}
		HuckItAnimationController.Instance.SetTiltFactor(0);
	}
}
