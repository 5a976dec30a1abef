/*
 * Shows YouTube search results as a paged, scrollable list of entries. A search from the input
 * field or button sets awaitingResults and calls YouTubeSearch.singleton.Search. Update then polls
 * freshSearchResults and, once it is set, hands YouTubeSearch.latestResultsList to InitPanel.
 * InitPanel destroys the old entries, sizes the content rect, spawns one prefab entry per video
 * and clears that shared list. The page buttons move the content by whole pages through
 * UpdatePanel, while ScrollUpdate keeps the page label in step with free scrolling and clamps the
 * content's y position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace YTVR
{
    public class YouTubeSearchPanelController : MonoBehaviour
    {
        private const float contentPadding = 20f;
        private const float videosPerScreenful = 4f;

        private static YouTubeSearchPanelController _singleton;
        /// <summary>
        /// Finds the instance in the scene on first access and caches it; while none exists it
        /// returns null and searches again on the next access.
        /// </summary>
        public static YouTubeSearchPanelController singleton
        {
            get
            {
                if(_singleton == null)
                {
                    _singleton = FindObjectOfType<YouTubeSearchPanelController>();
                }

                return _singleton;
            }
        }

        public float heightPerListEntry = 120;
        public float paddingPerListEntry = 10;
        /// <summary>
        /// Content y offset for one page; page n starts at (n - 1) * 500.
        /// </summary>
        private int scrollAmount = 500;

        public InputField searchField;

        public GameObject contentObj;
        public GameObject currentScreenTextObj;

        private RectTransform contentRect;
        private Text currentScreenText;
        private int numberOfVideos;
        private int numberOfScreens;
        private int currentScreenNumber;

        public bool awaitingResults = false;

        void Start()
        {
            // onEndEdit also fires when the field merely loses focus, so the Return check limits
            // searching to an Enter press.
            searchField.onEndEdit.AddListener((string a) => { if (Input.GetKeyDown(KeyCode.Return)) { SearchYouTube(searchField.text); } });
            contentRect = contentObj.GetComponent<RectTransform>();
            currentScreenText = currentScreenTextObj.GetComponent<Text>();
            // Set at start so that Update picks up the first fresh results even before a search is
            // started from this panel.
            awaitingResults = true;
        }

        void Update()
        {
            if(awaitingResults && YouTubeSearch.singleton.freshSearchResults)
            {
                InitPanel(YouTubeSearch.latestResultsList);
                awaitingResults = false;
                // Clearing the shared flag stops the same results from being rebuilt on the next
                // frame.
                YouTubeSearch.singleton.freshSearchResults = false;
            }
        }

        public void InitPanel(List<YouTubeVideo> experiencesList)
        {
            if(!contentRect)
            {
                contentRect = contentObj.GetComponent<RectTransform>();
            }
            
            if(!currentScreenText)
            {
                currentScreenText = currentScreenTextObj.GetComponent<Text>();
            }

            // Destroy any existing entries
            List<GameObject> restOfTheKids = new List<GameObject>();
            foreach (Transform child in contentObj.transform)
            {
                restOfTheKids.Add(child.gameObject);
            }

            // Unity defers Destroy to the end of the frame, so the old entries are still children
            // while the rest of this call runs.
            restOfTheKids.ForEach(child => Destroy(child));

            // If the experience list is valid, fill the list with new entries
            // and reset panel back to top of page
            if (experiencesList != null)
            {
                numberOfVideos      = experiencesList.Count;
                // Ceiling of count / 4 for non-empty lists: 9 videos give 8 / 4 + 1 = 3 screens,
                // and 8 videos give 2.75, truncated to 2. An empty list gives 0.
                numberOfScreens     = (int)((numberOfVideos - 1) / videosPerScreenful + 1f);
                currentScreenNumber = 1;

                float unitHeight = (heightPerListEntry + paddingPerListEntry);
                // One extra entry height is added on top of (height + padding) per video: 5 videos
                // give 120 + 130 * 5 = 770.
                float listHeight = (heightPerListEntry + (unitHeight * experiencesList.Count));

                contentRect.sizeDelta = new Vector2(1000f, listHeight);

                foreach (YouTubeVideo video in experiencesList)
                {
                    AddVideoToList(video);
                }

                // A y of 0 puts the list back at its first page.
                contentRect.anchoredPosition = new Vector2(contentRect.anchoredPosition.x, 0f);
                
                currentScreenText.text = "Page " + currentScreenNumber;
            }

            //We've processed all the latest results, so wipe out the latest list until such time as we have new resutlts
            YouTubeSearch.latestResultsList.Clear();
        }

        public void AddVideoToList(YouTubeVideo videoToAdd)
        {
            // Loads the entry prefab by name from a Resources folder and clones it. It is then
            // parented without keeping world position, so its local layout holds inside the
            // content panel.
            GameObject video_GO = Instantiate(
                Resources.Load("YouTubeVideoSearchListEntry") as GameObject) as GameObject;

            //set parent of the new video gameObject to the content panel 
            video_GO.transform.SetParent(contentRect.transform, false);

            YouTubeVideoSearchListEntry newVideoScript =
                video_GO.GetComponent<YouTubeVideoSearchListEntry>();

            newVideoScript.SetupListEntry(videoToAdd);
        }

        #region Button Events

        public void ScrollUpBtnClick()
        {
            // The page number stays within 1..numberOfScreens. UpdatePanel runs even at a limit,
            // which snaps the content back to the start of the current page.
            if (currentScreenNumber > 1)
            {
                currentScreenNumber--;
            }
            UpdatePanel();
        }

        public void ScrollDownBtnClick()
        {
            if (currentScreenNumber < numberOfScreens)
            {
                currentScreenNumber++;
            }
            UpdatePanel();
        }

        public void SearchButtonClick()
        {
            SearchYouTube(searchField.text);
        }

        #endregion

        public void SearchYouTube(string searchString)
        {
            awaitingResults = true;
            YouTubeSearch.singleton.Search(searchString); 
            // Clearing the selection takes focus off the input field.
            EventSystem.current.SetSelectedGameObject(null);
        }
        
        void UpdatePanel()
        {
            // Page 3 gives y = 2 * 500 = 1000.
            float yPos = (currentScreenNumber - 1) * scrollAmount;

            Vector2 updatedAnchor = new Vector2(contentRect.anchoredPosition.x, yPos);
            contentRect.anchoredPosition = updatedAnchor;

            currentScreenText.text = "Page " + currentScreenNumber;
        }

        public void ScrollUpdate()
        {
            Vector2 rectPos = contentRect.anchoredPosition;

            // Page 2 spans y from 500 to 1000. Passing either edge moves the page number by one
            // per call, never below the first page or beyond the last.
            float currentScrollingMaxAmount = currentScreenNumber * scrollAmount;
            float currentScrollingMinAmount = (currentScreenNumber - 1) * scrollAmount;

            if (rectPos.y > currentScrollingMaxAmount && currentScreenNumber != numberOfScreens)
            {
                currentScreenNumber++;
            }

            if (rectPos.y < currentScrollingMinAmount && currentScreenNumber != 1)
            {
                currentScreenNumber--;
            }

            currentScreenText.text = "Page " + currentScreenNumber;

            // Clamps y between 0 and the start of the last page, writing the position back only
            // when it had to change.
            if (rectPos.y > (numberOfScreens - 1) * scrollAmount)
            {
                rectPos.y = (numberOfScreens - 1) * scrollAmount;
                contentRect.anchoredPosition = rectPos;
            }
            if (rectPos.y < 0f)
            {
                rectPos.y = 0f;
                contentRect.anchoredPosition = rectPos;
            }
        }
    }
}
