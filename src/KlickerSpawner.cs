/*
 * Keeps spawning floating text copies under this object while spawning is on. Each copy starts at
 * a random horizontal offset and rises MaxDistanceY, with slight sideways drift, over about
 * Duration seconds. It fades in, fades out at the end and is destroyed. After a random delay
 * within SpawnRateMinMax, SpawnComplete spawns the next copy unless StopSpawning cleared the flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KlickerSpawner : MonoBehaviour
{
	public Color StartColor;
	public GameObject KlickerText;
	bool IsSpawning;

	// You can modify these inspector parameters as well
	public float MaxDistanceY = 300;
	public float MaxDistanceX = 20;
	public float Duration = 2;
	public Vector2 SpawnRateMinMax = new Vector2(0.2f, 0.6f);
	public Vector2 SpawnSizeMinMax = new Vector2(-0.5f, 0.5f);
	public float SizeVariation = 0.4f;

	void Spawn()
	{
		float duration = Duration + Random.Range(-0.5f, 0.5f);
		GameObject klicker = Instantiate(KlickerText, new Vector3(Random.Range(SpawnSizeMinMax.x, SpawnSizeMinMax.y), 0, 0), Quaternion.identity);
		klicker.transform.SetParent(transform, false);
		klicker.transform.DOLocalMove(new Vector3(Random.Range(-MaxDistanceX, MaxDistanceX), MaxDistanceY, 0), duration, false).SetEase(Ease.Linear);
		StartColor.a = 0;
		klicker.transform.localScale = Vector3.one * Random.Range(1.0f, 1.0f + SizeVariation);
		klicker.GetComponent<Text>().color = StartColor;
		klicker.GetComponent<Text>().DOFade(1, 0.3f);
		// The fade-out starts 0.3 seconds before the end, so with a duration of 2.2 it runs from
		// 1.9 to 2.2 seconds, when Destroy fires.
		klicker.GetComponent<Text>().DOFade(0.0f, 0.3f).SetDelay(duration - 0.3f);
		Destroy(klicker, duration);
		DOVirtual.DelayedCall(Random.Range(SpawnRateMinMax.x, SpawnRateMinMax.y), SpawnComplete);
	}

	void Start()
	{
		StartSpawning();
	}

	public void StartSpawning()
	{
		IsSpawning = true;
		Spawn();
	}

	public void StopSpawning()
	{
		IsSpawning = false;
		
	}

	void SpawnComplete()
	{
		if (IsSpawning)
		{
			Spawn();
		}
	}
}
