/*
 * Shows news items in a scrolling table. Init prepares the table, hides the two row templates and
 * starts AppManager's news check as a coroutine. When the check finishes, the callback rebuilds
 * every row and sets the title. Each row is a clone of one of two templates, chosen by whether the
 * item has an image name.
 */
using UnityEngine;

public class NewsDialog : UIDialog 
{
    public UIVTable table;
    public GameObject tableItemTextWithImagePrefab;
    public GameObject tableItemTextNoImagePrefab;

    public UILabel NewsTitle;

    public void Init()
    {
        if (table != null) {
            table.Init();
        }
        // The templates are kept inactive so they never show as rows themselves.
        tableItemTextWithImagePrefab.gameObject.SetActive(false);
        tableItemTextNoImagePrefab.gameObject.SetActive(false);

        RefreshNewsData();
    }

    private void Refresh()
    {
        if (table != null) {
            table.Clear();
            table.SetScrollY(0);
        }
        
        if (AppManager.Instance.NewsData != null && AppManager.Instance.NewsData.Items != null) {
            // The templates are activated only while cloning, so clones start active; they are
            // hidden again once the loop ends.
            tableItemTextWithImagePrefab.gameObject.SetActive(true);
            tableItemTextNoImagePrefab.gameObject.SetActive(true);

            foreach (News newsItem in AppManager.Instance.NewsData.Items) {
                GameObject gameObjItem = null;

                if (string.IsNullOrEmpty(newsItem.ImageName)) {
                    gameObjItem = Instantiate(tableItemTextNoImagePrefab) as GameObject;
                } else {
                    gameObjItem = Instantiate(tableItemTextWithImagePrefab) as GameObject;
                }
                
                if (gameObjItem != null)
                {
                    NewsItem item = gameObjItem.GetComponent<NewsItem>();
                    if (item != null) {
                        item.Set(newsItem.Title, newsItem.Message, newsItem.ImageName, newsItem.Goto);
                    }
                    
                    // table is used here without the null check done above, so it must be assigned
                    // whenever news items exist.
                    table.AddItem(gameObjItem, null);
                }
            }

            tableItemTextWithImagePrefab.gameObject.SetActive(false);
            tableItemTextNoImagePrefab.gameObject.SetActive(false);
        }
    }

    private void CloseAction()
    {
        // CancelInvoke stops any pending Invoke calls on this component before the dialog closes.
        CancelInvoke();
        Close();
    }

    private void RefreshNewsData() 
    {
        // The coroutine runs on AppManager and calls FinishedLoadingNews when the check completes.
        AppManager.Instance.StartCoroutine(AppManager.Instance.CheckForNews(FinishedLoadingNews));
    }
    
    private void FinishedLoadingNews() 
    {
        Refresh();

        if (AppManager.Instance.NewsData != null) {
            // A null or empty title falls back to "News"; if NewsData is null, the title is left
            // unchanged.
            if (string.IsNullOrEmpty(AppManager.Instance.NewsData.Title)) {
                NewsTitle.text = "News";
            } else {
                NewsTitle.text = AppManager.Instance.NewsData.Title;
            }
        }
    }
}
