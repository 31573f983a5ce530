using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists this game's photo cards at Gameover and clears them when play restarts.
/// </summary>
public class UISharePhoto : MonoBehaviour
{
    public GameObject Container;
    public GameObject PhotoPrefab;

    private bool isDirty;

	/*
	 * MonoBehaviour
	 */

	private void Awake()
	{
        // check if the container is still null
        if (Container == null)
		{
			Debug.LogError ("Container was not set in Editor.");
		}

        // check if the prefab is still null
		if (PhotoPrefab == null)
		{
			Debug.LogError ("PhotoPrefab was not set in Editor.");
		}

        Service<UIScene>.Instance.OnChanged += onChanged;
        Service<UIPhoto>.Instance.OnResult += onResult;
        Service<ServiceShare>.Instance.OnFinished += onFinished;
   	}
   	
   	/*
   	 * UIScene
   	 */

   	private void onChanged(UIScenes scene)
	{
        switch (scene)
		{
			case UIScenes.Gameover:
                // this is performed only once per game
				if (!isDirty)
				{
                    // spawn as much snap shots to create photo view as is stored in the database
					for(int i = 0; i < Service<Database>.Instance.Photos.Count; ++i)
					{
						PhotoView view = Extensions.InstantiateInside<PhotoView>(Container, PhotoPrefab, false);
						// Keeps the last child of the container in last place after the new card.
						view.transform.SetSiblingIndex(Container.transform.childCount - 2);

						view.Data = Service<Database>.Instance.Photos[i];

						view.OnClick += onClick;
					}

					isDirty = true;
				}
				break;

			case UIScenes.Gameplay:
                // clean up
				isDirty = false;

				// Clears stored photos on each new game, so only the latest game is offered.
				Service<Database>.Instance.Photos.Clear();
				Container.transform.Clear(1, 1);
				break;
		}
	}

	/*
	 * Components
	 */

	private void onClick(PhotoView view)
	{
        // start to capture photo
		Service<UIPhoto>.Instance.Grab(view.Data);
	}

	/*
	 * UIPhoto
	 */

	private void onResult(Texture2D texture)
	{
        // share result photo
        Service<ServiceShare>.Instance.ShareScreenshot(texture);
	}

	/*
	 * ServiceShare
	 */

	private void onFinished()
	{
        // go back to game over
        Service<UIScene>.Instance.Back();
	}
}
