/*
 * Each physics step, the volume of one band of the AudioSource on PersistanceScript.Instance is
 * turned into a random x/y jitter around each object's starting local position. Start must run
 * first to store those positions.
 */
using UnityEngine;


public class ShakeyShakeScript : MonoBehaviour {

	private AudioSource source;
  private float[] samples;
  private Vector3 startPos;

	public GameObject[] objects;
  private Vector3[] defaultPositions;

  public bool SHAKE_BY_TAG;
  public string tag;

  // Use this for initialization
  void Start () {

    samples = new float[256];

    if (SHAKE_BY_TAG)
    {
      // Replaces any objects assigned in the Inspector.
      objects = GameObject.FindGameObjectsWithTag(tag);
    }
    

    defaultPositions = new Vector3[objects.Length];
    for (int i = 0; i < objects.Length; i++)
    {
      defaultPositions[i] = objects[i].transform.localPosition;
    }

  }

  void FixedUpdate() {
    
    if (PersistanceScript.Instance == null)
    {
      print("No persistance");
      return;
    }

    source = PersistanceScript.Instance.GetComponent<AudioSource>();
    source.GetSpectrumData(samples, 0, FFTWindow.BlackmanHarris); // can be changed to more performant

		float average = 0f;

		int min = 128, max = 150;

		for (int i = min; i < max; i++) {
			average += samples[i];
		}

		// Twenty-two bins are summed, so this gives their mean.
		average /= max - min;

		float shake = average * 500;

    for(int i = 0; i< objects.Length; i++)
    {
      float xMove = Random.Range(-1f, 1f) * shake;
      float yMove = Random.Range(-1f, 1f) * shake;

      // Offsets are added to the stored position rather than the current one, so the shaking never
      // drifts.
      objects[i].transform.localPosition = defaultPositions[i]+ new Vector3(xMove, yMove, 0f);
    }
    

	}
}
