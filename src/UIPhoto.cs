using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a score card over a snapshot, slides it in, copies a centred square of the screen into a
/// texture and hands it to OnResult; slides out again when sharing finishes.
/// </summary>
public class UIPhoto : Service<UIPhoto>
{
	public System.Action<Texture2D> OnResult;

    [SerializeField] protected RawImage image;
	[SerializeField] protected Camera camera;
    [SerializeField] protected Text score;
	[SerializeField] protected RectTransform content;
	[SerializeField] protected RectTransform pivot;

	private Texture2D result;
	private int min;
	private int max;
	private bool isBusy;

	private void Awake()
	{
        // try to search out the image
		if (image == null)
		{
			image = GetComponent<RawImage>();
		}

        // check if the image is still null
		if (image == null)
		{
			Debug.LogError("Image was not set in Editor.");
		}

        // try to search out the score
        if (score == null)
        {
            score = GetComponent<Text>();
        }

        // check if the score is still null
        if (score == null)
        {
            Debug.LogError("Score was not set in Editor.");
        }

        // try to search out the pivot
        if (pivot == null)
		{
			pivot = GetComponent<RectTransform>();
		}

        // check if the pivot is still null
		if (pivot == null)
		{
			Debug.LogError("Pivot was not set in Editor.");
		}

        // try to search out the content
		if (content == null)
		{
			content = GetComponent<RectTransform>();
		}

        // check if the content is still null
		if (content == null)
		{
			Debug.LogError("Content was not set in Editor.");
		}

		Service<ServiceShare>.Instance.OnFinished += onFinished;

        // disable content object
        content.gameObject.SetActive(false);
	}

	private void Start()
	{
        // reset elements
		min = Mathf.Min(Screen.height, Screen.width);
		max = Mathf.Max(Screen.height, Screen.width);
		// Square texture sized to the short screen side, e.g. 1080x1920 gives 1080x1080; created
		// once, so a later screen resize is not picked up.
		result = new Texture2D(min, min, TextureFormat.RGB24, false);
	}

	public void Grab(PhotoData data)
	{
		score.text = data.Score.ToString();

		// update texture for view
		image.texture = data.Texture;

		StartCoroutine(start());
	}

	private void onFinished()
	{
		StartCoroutine(finish());
	}

	/// <summary>
	/// Waits for any earlier preview to finish, since only finish() clears isBusy.
	/// </summary>
	private IEnumerator start()
	{
        // check if the preview image is already busy
		while (isBusy) 
		{ 
			yield return null; 
		}
        
        // start to process the photo
        isBusy = true;

        // activate the content object
		content.gameObject.SetActive(true);

        // reset element
		Vector2 pos = pivot.anchoredPosition;
		// Starts the card off to the left by the content height.
		pos.x = -content.sizeDelta.y;
		pivot.anchoredPosition = pos;

        // wait for the layout to be initialized
		yield return null;

        // showing the preview image by translation on the x axe
		while (pos.x < -1f)
		{
			// Eases toward zero, covering a tenth of the gap per 0.1 s; the loop ends within one
			// unit, then the position is snapped to zero.
			pos.x += -pos.x * Time.deltaTime * 10f;
			pivot.anchoredPosition = pos;
			yield return null;
		}

        // reset value
		pos.x = 0;
		pivot.anchoredPosition = pos;
		// ReadPixels must run after rendering is done, or the card would not yet be in the
		// captured frame.
		yield return new WaitForEndOfFrame();

        // read current screen pixels
		result.ReadPixels(new Rect(0, (max - min)/2, min, min), 0, 0, false);
		result.Apply(false);

		yield return null;

        // invoke sharing callback
		if (OnResult != null)
		{
			// The same texture object is passed each time, so a new capture overwrites what a
			// listener still holds.
			OnResult(result);
		}
	}

	private IEnumerator finish()
	{
		Vector2 pos = pivot.anchoredPosition;
        // translate the preview image along the x axe out of view
		while (pos.x < content.sizeDelta.y - 1f)
		{
			// Mirrors the slide-in, easing out to the right by the content height.
			pos.x += (content.sizeDelta.y - pos.x) * Time.deltaTime * 10f;
			pivot.anchoredPosition = pos;
			yield return null;
		}

        // clean up some data
		image.texture = null;
        // deactivate content object
		content.gameObject.SetActive(false);
        // clear the busy flag
		isBusy = false;
	}
}
