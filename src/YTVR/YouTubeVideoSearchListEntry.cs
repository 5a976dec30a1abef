/*
 * Holds one search result's data and shows it as a clickable list entry. SetupListEntry fills the
 * name and description texts and starts a coroutine that downloads the thumbnail into the Image.
 * It also wires the entry's Button to load the video through YouTubeController.singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace YTVR
{
    public class YouTubeVideo
    {
        public string name;
        public string thumbnailUrl;
        public string desc;
        public string id;
        public string publishedDate;
        public string channelTitle;
        public System.TimeSpan duration;
    }

    public class YouTubeVideoSearchListEntry : MonoBehaviour
    {
        public YouTubeVideo videoData;

        public Text videoNameText;
        public Text videoDescText;
        public Image thumbnailImage;

        private string thumbUrl;
        
        void Start()
        {
        }

        void Update()
        {
        }

        public void SetupListEntry(YouTubeVideo video)
        {
            videoData = video;

            videoNameText.text = videoData.name;
            videoDescText.text = videoData.desc;

            StartCoroutine(SetImageFromUrl(thumbUrl + videoData.thumbnailUrl));

            Button entryButton = gameObject.GetComponent<Button>();

            // The lambda reads this entry's videoData, so each button loads its own video.
            entryButton.onClick.AddListener(delegate { YouTubeController.singleton.LoadNewVideo(videoData); });
        }

        IEnumerator SetImageFromUrl(string url)
        {
            // Start a download of the given URL
            WWW www = new WWW(url);

            // Wait for download to complete
            yield return www;

            // assign texture
            if (www.error == null){

                // LoadImage replaces the texture's size with that of the downloaded image, so 180
                // by 180 is only a starting size.
                Texture2D newImage = new Texture2D(180, 180);
                newImage.LoadImage(www.bytes);

                Sprite newSprite = Sprite.Create(newImage, new Rect(0, 0, newImage.width, newImage.height), Vector2.zero);

                thumbnailImage.sprite = newSprite;
            }
            else
            {
                // On failure the error is only logged, and the current sprite stays.
                Debug.Log("WWW Error: " + www.error);
            }

            www.Dispose();
        }


    }
}
