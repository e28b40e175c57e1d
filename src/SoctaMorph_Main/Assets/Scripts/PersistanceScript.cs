using UnityEngine;

public class PersistanceScript : MonoBehaviour {
	
	private static PersistanceScript instance = null;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public static PersistanceScript Instance
	{
		get {
			return instance;
		}
	}
	
	void Awake()
	{

		InterSceneVars.WentThruMenu = true;
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		else 
		{
			instance = this;
		}
		
		DontDestroyOnLoad(gameObject);
	}
}
