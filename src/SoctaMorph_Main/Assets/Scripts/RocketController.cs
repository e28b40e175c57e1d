/*
 * Controls a missile in two phases. While free, it flies at a fixed x speed, and each time it
 * passes the spawn line ahead of the leader it jumps back to the kill line behind the last player
 * and counts a loop. When it touches a player it tethers and pushes that player for boostUpdates
 * physics steps. It then detonates for a larger push and destroys itself once the explosion has
 * run 1.5 s.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class RocketController : MonoBehaviour 
{
    public float BUFFER_DISTANCE;
	public bool HOMING = false;
	public GameObject shootingPlayer;
	public float PROPELLANT_STRENGTH;
	public float EXPLOSION_STRENGTH;
	public int boostUpdates = 0;
	public Vector3 TETHER_OFFSET;
    public bool shouldDieAtNextLoop = false;

    private PlayerWatcher watcher;
    private int loops = 0;
	private GameObject tetheredPlayer;
	private PlayerController tetheredPlayerController;
	private List<ParticleSystem> explosion;
	private ParticleSystem smoke;
	
	public AudioClip missileLaunch;
	public AudioClip missileFly;
	public AudioClip missileDetonate;
	public AudioClip missileTether;
	public AudioClip missileTetheredFly;
	private AudioSource player;
	private AudioSource flightPlayer;
	
	// Use this for initialization
	void Start () 
   	{		
        // The AudioSources are ordered by descending priority value. The first becomes the
        // one-shot player and the second the looping flight player, so the object needs at least
        // two.
        player = GetComponents<AudioSource>().OrderByDescending(x => x.priority).ToArray()[0];
        flightPlayer = GetComponents<AudioSource>().OrderByDescending(x => x.priority).ToArray()[1];

        watcher = FindObjectOfType<PlayerWatcher>();
		explosion = new List<ParticleSystem>();
		shouldDieAtNextLoop = false;
		// Child systems named "explosion" are collected; any other system becomes smoke, and the
		// last one found wins.
		foreach(ParticleSystem system in gameObject.GetComponentsInChildren<ParticleSystem>()) 
		{
			if(system.name == "explosion") 
			{
				explosion.Add(system);
			} 
			else 
			{
				smoke = system;
			}
			
		}
		player.PlayOneShot(missileLaunch);
		flightPlayer.loop = true;
		flightPlayer.clip = missileFly;
	}
	
	// Update is called once per frame
	void Update () {
		if (tetheredPlayer == null)
		{
		    float spawnX = watcher.GetSpawnX(BUFFER_DISTANCE);
		    float killX = watcher.GetKillX(BUFFER_DISTANCE);
		    
		    // Passing the spawn line either ends the missile, if it is flagged to die, or wraps it
		    // back behind the pack and counts a loop.
		    if (transform.position.x > spawnX ) 
		    {
		        if (shouldDieAtNextLoop) 
			    {
			        Destroy(gameObject);
			    }
			    else 
			    { 
			        flightPlayer.Play();
	                loops++;
	                if( HOMING ) 
	                {
	                    // Homing missiles reappear at the last player's height plus the tether
	                    // offset.
	                    transform.position = new Vector2(killX, watcher.GetPlayerInLast().transform.position.y + TETHER_OFFSET.y);
	                } 
	                else 
	                {
	                    transform.position = new Vector2(killX, transform.position.y);
	                }
	            }
            }
            // The velocity is reset every frame while free, so physics cannot slow or deflect the
            // missile.
            rigidbody2D.velocity = new Vector2(50, 0);
        }
	}
	
	void FixedUpdate() 
	{
		if (tetheredPlayer != null) 
		{
			// The missile is pinned to the player each physics step rather than joined to it.
			transform.position = tetheredPlayer.transform.position + TETHER_OFFSET;
			
			boostUpdates--;
            // For a positive starting count, zero is reached exactly once, and that step applies
            // the combined propellant and explosion force.
            if (boostUpdates == 0) 
            {
                renderer.enabled = false;
                tetheredPlayer.rigidbody2D.AddForce(new Vector2(PROPELLANT_STRENGTH + EXPLOSION_STRENGTH, 0));
                smoke.Stop();
                explosion.ForEach(ex => ex.Play());
                
                flightPlayer.Stop();
                player.PlayOneShot(missileDetonate);
            }
            else if (boostUpdates < 0)
            {
				// This waits until the first explosion system has played 1.5 s and needs at least
				// one explosion system.
				if (explosion[0].time >= 1.5f)
				{
                    Destroy(gameObject);
					// Destroy takes effect at the end of the frame, so the player flag is still
					// cleared here.
					tetheredPlayerController.hasMissileUpBum = false;				
				}
            }
            else 
            {
                tetheredPlayer.rigidbody2D.AddForce(new Vector2(PROPELLANT_STRENGTH, 0));
            }
				
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) 
	{
		
		// Once tethered, further contacts are ignored.
		if (tetheredPlayer != null) 
		{
			return;
		}
		
		if (other.gameObject.tag == "PlayerCollidable")
		{
		    // The shooter cannot be caught by its own missile until the missile has wrapped at
		    // least once.
		    if(other.gameObject != shootingPlayer || loops >= 1) 
		    {
    			tetheredPlayer = other.gameObject;
				tetheredPlayerController = other.gameObject.GetComponentInChildren<PlayerController>();
    			tetheredPlayerController.hasMissileUpBum = true;
    			
				if (missileTether != null && player != null)
				{
					player.PlayOneShot(missileTether);					
				}
				
				if (missileTetheredFly != null)
				{
	    			flightPlayer.clip = missileTetheredFly;
					flightPlayer.Play();
				}
		    }
		}
	}
}
