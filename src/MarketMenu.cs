/*
 * Base for paged market screens: a horizontal scroll view with one pager dot per page. While no
 * drag is in progress, Update eases the scroll position toward the normalized target of the
 * selected page. Releasing a drag far enough from that target moves one page in the direction of
 * the drag. Subclasses extend SelectPage and SelectPageDirect and must call base.Start, which
 * builds the pager. OnClick_Back runs the transition back to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MarketMenu : MonoBehaviour
{
    public GameObject prfPager;
    public Transform PagerParent;
    public Transform PagesParent;
    public Transform ScrollContent;
    public CustomScrollView PagesScrollRect;
    public Text txtGold;

    /// <summary>
    /// Normalized horizontal position of the selected page, from 0 for the first page to 1 for the
    /// last.
    /// </summary>
    protected float TargetNormalizedScrollPos;
    protected float ScrollStartPos;
    protected bool isScrollling;
    
    public int SelectedPage;

    public List<MarketPagerItem> Pagers = new List<MarketPagerItem>();
    public List<Transform> Pages = new List<Transform>();

    /// <summary>
    /// Set by subclasses during an unlock animation; this class only declares it.
    /// </summary>
    protected bool isRandomUnlocking;

    private void Awake()
    {
        
    }

    protected virtual void Start()
    {
        isScrollling = false;
        TargetNormalizedScrollPos = 0f;

        PagesScrollRect.InitializeEvents(OnDown_Scroll,OnUp_Scroll);

        InitializePager();
    }

    private void Update()
    {
        // Easing is skipped during gameplay and while the pager is inactive in the hierarchy.
        if (GameStateManager.GAME_STATE == GameStateManager.GameState.GAME) return;
        if (!PagerParent.gameObject.activeInHierarchy) return;

        if(!isScrollling)
        {
            // Each frame closes a fraction of 5 times deltaTime of the remaining gap, about 8
            // percent at 60 frames per second, so the scroll settles smoothly instead of jumping.
            PagesScrollRect.horizontalNormalizedPosition = Mathf.Lerp(PagesScrollRect.horizontalNormalizedPosition, TargetNormalizedScrollPos, Time.deltaTime * 5);
        }
    }

    public void OnDown_Scroll()
    {
        isScrollling = true;
        ScrollStartPos = ScrollContent.localPosition.x;
    }

    public void OnUp_Scroll()
    {
        int indexChange = 0;
        isScrollling = false;

        // A release within 0.025 of the target changes nothing, and Update eases the view back. A
        // larger offset moves one page, held at the first and last pages, and the page sound plays
        // even when the page does not change.
        if (Mathf.Abs(PagesScrollRect.horizontalNormalizedPosition - TargetNormalizedScrollPos) > 0.025f)
        {
            // If the content moved right (x grew), the sign is negative and the previous page is
            // chosen; otherwise the next page is chosen.
            float direction = Mathf.Sign(ScrollStartPos - ScrollContent.localPosition.x);

            if (direction < 0)
            {
                if (SelectedPage > 0) indexChange = -1;
            }
            else if (SelectedPage < Pagers.Count - 1)
            {
                indexChange = 1;
            }

            InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.MarketPageChange);
            SelectPage(SelectedPage + indexChange);
        }
    }

    protected virtual void SelectPage(int index)
    {
        SelectedPage = index;
        // The target spreads the pages evenly over 0 to 1: with 4 pages, page 2 targets 1/3 × 2,
        // about 0.67.
        TargetNormalizedScrollPos = 1f / (Pagers.Count - 1) * SelectedPage;

        for (int i = 0; i < Pagers.Count; i++)
        {
            Pagers[i].SetState(false);
        }
        Pagers[index].SetState(true);
    }

    protected virtual void SelectPageDirect(int index)
    {
        SelectedPage = index;
        TargetNormalizedScrollPos = 1f / (Pagers.Count - 1) * SelectedPage;

        // Unlike SelectPage, this sets the scroll position at once instead of leaving it to
        // Update's easing.
        PagesScrollRect.horizontalNormalizedPosition = TargetNormalizedScrollPos;


        for (int i = 0; i < Pagers.Count; i++)
        {
            Pagers[i].SetState(false);
        }
        Pagers[index].SetState(true);
    }

    public void SetGoldText(int gold)
    {
        txtGold.text = gold.ToString();
    }

    protected void InitializePager()
    {
        Pagers.Clear();

        int pageCount = Pages.Count;
        float initialOffsetX = 0;
        // Pager dots are placed 75 units apart. An odd count is centred on 0, so 3 pages sit at
        // -75, 0 and 75. An even count starts at minus half the count times 75 plus 25, so 4 pages
        // sit at -125, -50, 25 and 100.
        if (pageCount % 2 == 0)
        {
            initialOffsetX = (pageCount / 2) * 75 * (-1) + 25;
        }
        else
        {
            initialOffsetX = ((pageCount - 1) / 2) * 75 * (-1);
        }

        for (int i = 0; i < pageCount; i++)
        {
            GameObject cp = Instantiate(prfPager, this.PagerParent);

            cp.transform.localPosition = new Vector3(initialOffsetX, cp.transform.localPosition.y, 0f);
            initialOffsetX += 75;

            Pagers.Add(cp.GetComponent<MarketPagerItem>());
            cp.GetComponent<MarketPagerItem>().SetState(false);
        }

        SelectedPage = 0;
        // Going through the virtual SelectPage also runs a subclass's page setup for page 0.
        SelectPage(SelectedPage);
    }

    public virtual void OnClick_Back()
    {
        StartCoroutine(IStartMain());
    }

    public void OnClick_WatchVideo()
    {
        AdvertisingManager.instance.ShowRewardedAd();
    }

    IEnumerator IStartMain()
    {
        CameraFollow.instance.SetMainMenu();
        MenuTransition.instance.Activate();
        yield return new WaitForSeconds(0.5f);
        MenuTransition.instance.Activate(MenuTransition.instance.Menu_Main);
        yield return null;
    }
}
