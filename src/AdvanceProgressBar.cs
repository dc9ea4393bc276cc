/*
 * Fills a progress bar from the shared HackingProcess's current value up to its next value. Start
 * reads both values. StartHacking then schedules Progress so the remaining steps spread over
 * TimeForProgress seconds, and each tick adds one percent and updates the status text. At the
 * maximum, the target is stored as the current progress, ProgressFinished fires and the repetition
 * stops.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AdvanceProgressBar : MonoBehaviour
{
	public GameObject ProgressBar;
	public GameObject Text;
	public int MaximumProgress = 99;
	public float TimeForProgress = 120;
	public UnityEngine.Events.UnityEvent ProgressFinished;
	
	private HackingProcess _hackingProgress;
	
	// Start is called before the first frame update
	void Start()
	{
		_hackingProgress = FindObjectOfType<HackingProcess>();
		ProgressBar progressBar = this.ProgressBar.GetComponent<ProgressBar>();
		progressBar.Progress = Mathf.RoundToInt(_hackingProgress.CurrentHackingProgress);
		MaximumProgress = Mathf.RoundToInt(_hackingProgress.NextHackingProgress);
	}

	public void StartHacking()
	{
		ProgressBar progressBar = this.ProgressBar.GetComponent<ProgressBar>();
		int restProgress = MaximumProgress - progressBar.Progress;
		// For example, progress 20 and maximum 44 leave 24 steps, so 120 seconds gives one tick
		// every 5 seconds.
		InvokeRepeating("Progress", 0, TimeForProgress / restProgress);
	}
	
	void Progress()
	{
		ProgressBar progressBar = this.ProgressBar.GetComponent<ProgressBar>();
		
		if(progressBar.Progress >= MaximumProgress)
		{
			_hackingProgress.CurrentHackingProgress = _hackingProgress.NextHackingProgress;
			ProgressFinished.Invoke();
			CancelInvoke("Progress");
			return;
		}

		progressBar.Progress++;

		TextMeshProUGUI text = Text.GetComponent<TextMeshProUGUI>();
		text.text = "hacke System... (" + progressBar.Progress + "%)";
	}

	// Update is called once per frame
	void Update()
	{
		
	}
}
