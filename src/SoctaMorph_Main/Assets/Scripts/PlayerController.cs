/*
 * Drives one racer: each physics step pushes it forward, switching to a stronger push when it
 * trails the leading player, then applies vertical force from input for humans or from an AI task
 * list for bots. Holding a missile shows a rocket sprite on the player; firing spawns the weapon
 * prefab, tells the rocket who fired it and clears the weapon.
 */
using UnityEngine;
using System.Linq;
using System;

public class PlayerController : MonoBehaviour 
{
	private const float SHAKE_AMPLITUTDE = 0.075f;
	private const float SHAKE_STEP = 0.035f;
	public float FORWARD_FORCE = 300f;
	public float VERTICAL_SPEED;
	public int activeWeapon = -1;
	public int PLAYER_NUM;
	public float COLLISION_DAMPNER;

	public bool hasMissileUpBum = false;
	public bool INF_AMMO = false;
	public bool IS_AI = false;

	public static class AbilityType
	{
		public const int Missile = 0;
	}

	public string TopText {
		get { return textMesh.text; }
		set { textMesh.text = value; }
	}
	
	private TextMesh textMesh;
	private AITaskList tasks;
	private bool lifting = false;

	private float MAX_PLAYER_LAG = 40f;
	public float LAGGING_PLAYER_FORCE = 600f;
	
	void Start () 
	{		
		textMesh = GetComponentInChildren<TextMesh>();
		watcher = FindObjectOfType<PlayerWatcher>();
		// A child sprite named "rocket" must exist, since it is deactivated right below without a
		// null check.
		armedRocket = GetComponentsInChildren<SpriteRenderer>()
			.Where(sr => sr.gameObject.name == "rocket")
			.Select(sr => sr.gameObject)
			.FirstOrDefault();
		armedRocket.SetActive(false);
		
		if (IS_AI)
		{
			InitAI();
		}
	}

    public void InitAI() 
    {		
        tasks = new AITaskList();
        tasks.Add(1, new TaskAvoidMissile(this));
        tasks.Add(2, new TaskAimMissile(this));
        tasks.Add(3, new TaskUseMissile(this));
        tasks.Add(4, new TaskWander(this));
        tasks.Add(5, new TaskFindProp(this, "PropRocket"));
        tasks.Add(6, new TaskFindProp(this, "PropBarrel"));
        tasks.Add(7, new TaskFindProp(this, "PropRock"));
	}

	GameObject armedRocket;
	public GameObject[] weapons;
	protected void Update() {
		if (INF_AMMO) 
		{
			activeWeapon = AbilityType.Missile;
		}
		// Only humans holding a weapon fire here; AI players never fire from this check.
		if (Input.GetButtonDown("Player" + PLAYER_NUM + "_KeyFire") && !IS_AI && activeWeapon > -1) {
			FireRocket();
		}
		
		armedRocket.SetActive(activeWeapon == AbilityType.Missile);
	}
	
	public void FireRocket() {
		// Spawns one unit above the player; activeWeapon must be a valid index into weapons when
		// this is called.
		GameObject rocket = Instantiate(weapons[activeWeapon], transform.position + new Vector3(0, 1, 0), Quaternion.identity) as GameObject;
		rocket.GetComponent<RocketController>().shootingPlayer = gameObject;
		activeWeapon = -1;
	}
	
	System.DateTime lastBumpTime;
	PlayerWatcher watcher;
	protected void FixedUpdate() 
	{
		
		float jVertical  = Input.GetAxis("Player" + PLAYER_NUM + "_Vert");
		float kVertical = Input.GetAxisRaw("Player" + PLAYER_NUM + "_Keys");
		// The input with the larger magnitude wins, e.g. stick 0.5 and keys -1 give -1.
		float vert = Math.Abs(jVertical) > Math.Abs(kVertical) 
			? jVertical : kVertical;
		
		float actualForce = FORWARD_FORCE;
		if (watcher.GetPlayerInFirst() != null)
		{
			// Trailing the leader by more than MAX_PLAYER_LAG switches to LAGGING_PLAYER_FORCE:
			// leader at x 100 and this player at 55 give a gap of 45, above 40.
			if (watcher.GetPlayerInFirst().transform.position.x - transform.position.x > MAX_PLAYER_LAG)
			{
				actualForce = LAGGING_PLAYER_FORCE;
			}	
		}

		rigidbody2D.AddForce(new Vector2(actualForce, 0));
		
		// Dead zone: any input below 0.8 in magnitude gives no vertical force.
		if (Math.Abs(vert) < 0.8f)
		{
			vert = 0;
		}
		
		if (!IS_AI)
		{
			Move(vert);
		} 
		else 
		{
			// AI players get no vertical force from input; the next AI task runs after this.
			Move(0);
			tasks.ExecuteNext();
		}
	}
	
	public void Move(float vert) {
		rigidbody2D.AddForce(new Vector2(0, vert * VERTICAL_SPEED));
	}
	
	public void OnCollisionEnter2D (Collision2D col)
	{
	}

	public void PickupRocket()
	{
		activeWeapon = AbilityType.Missile;
	}
}
