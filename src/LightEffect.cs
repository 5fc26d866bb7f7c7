/*
 * Flashes the light every interval seconds by raising its intensity at 5 per second up to
 * maxIntensity, then lowering it back to 0.
 */
using UnityEngine;

public class LightEffect : MonoBehaviour
{
	public Light light;
	
	public float interval;
	
	public float maxIntensity;
	
	float currentinterval;
	
	int direction;
	
	bool animstart;
	// Use this for initialization
	void Start ()
	{
		light.intensity = 0;
		
		currentinterval = interval;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The timer keeps running during a flash, so flashes start every interval seconds. If
		// interval is zero or less, no flash ever starts.
		if(currentinterval > 0)
		{
			currentinterval -= Time.deltaTime;
			
			if(currentinterval <= 0)
			{
				direction = 1;
				currentinterval = interval;
				animstart = true;
			}
		}
		
		if(animstart)
		{
			// direction is 1 while rising and -1 while falling. With maxIntensity 2,
			// each half of the flash takes about 0.4 s.
			light.intensity = (light.intensity + Time.deltaTime * direction * 5);

			if(light.intensity >= maxIntensity)
			{
				direction = -1;
			}
			else if(light.intensity <= 0)
			{
				animstart = false;
			}
		}
	}
}
