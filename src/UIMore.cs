/*
 * Fills a container with one MoreView per entry of the Database service's Moregames list once that
 * service reports it ready. Each view is created from MorePrefab, placed before the container's
 * last child, given its data and wired so a click opens the entry's MoreUrl. The placeholder is
 * hidden when the list has entries.
 */
using UnityEngine;

/// <summary>
/// This script controls beheavour of
/// the huge items list.
/// </summary>

public class UIMore : MonoBehaviour
{
    //--------------------------------------------------------------------------
    // PROPERTIES
    //--------------------------------------------------------------------------

    public GameObject Container;
    public GameObject MorePrefab;
    public GameObject placeholderItem;

    //--------------------------------------------------------------------------
    // MONOBEHAVIOUR
    //--------------------------------------------------------------------------

    private void Awake()
    {
        if(Container == null)
            Debug.LogError("Container was not set in Editor.");

        if(MorePrefab == null)
            Debug.LogError("MorePrefab was not set in Editor.");

        Service<Database>.Instance.OnMoregamesReady += onReady;
    }

    //--------------------------------------------------------------------------
    // CALLBACKS
    //--------------------------------------------------------------------------

    private void onReady()
    {
        if( Service<Database>.Instance.Moregames.Count > 0 )
            placeholderItem.SetActive( false );

        for(int i = 0; i < Service<Database>.Instance.Moregames.Count; i++)
        {
            MoreView moreView = Container.InstantiateInside<MoreView>(MorePrefab, false);
            // If the new view is the last child, index childCount - 2 moves it just ahead of the
            // previous last child; e.g. children A, B, C with C new become A, C, B.
            moreView.transform.SetSiblingIndex(Container.transform.childCount - 2);
            moreView.Data = Service<Database>.Instance.Moregames[i];
            moreView.OnClick += onClick;
        }
    }

    private void onClick(MoreView view)
    {
        Application.OpenURL(view.Data.MoreUrl);
    }
}
