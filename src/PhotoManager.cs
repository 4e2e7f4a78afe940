/*
 * Right click shows or hides a photo frame that follows the mouse, and left click while it is open
 * takes one photo, gated by the shared phototaken flag. A photo is scored first: each item's
 * boundary markers are tested against the frame in world space, one item is chosen, and likes and
 * the new follower total go to the shared state. The camera view is then cropped to the frame,
 * saturated and sent out through onScreeShotTaken. Escape or the pause button toggles a pause that
 * blocks all input here.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PhotoManager : MonoBehaviour
{
   
    [Header("References")]
    [SerializeField] private GameObject phone;

    /// <summary>
    /// Fillers drawn at random when no trend item or lone item is in frame, multipleItems for
    /// several items and nothingItems for none; each needs an entry for its case.
    /// </summary>
    [SerializeField] private List<ScriptableItem> nothingItems;
    [SerializeField] private List<ScriptableItem> multipleItems;
    [SerializeField] private GameObject whiteSprite; // for camera snap effect

    [Header("For debug")]
    [SerializeField] private GameObject PauseMenu;
    /// <summary>
    /// Toggled by Escape and OnbuttonPause; while true, Update returns before any phone input.
    /// </summary>
    private bool Ispaused;
    [SerializeField] private bool isPhoneOpen;
    
    /// <summary>
    /// Photo size in screen pixels; it sets the crop, the clamp margins and, through unitsPerPixel,
    /// the world-sized scoring box.
    /// </summary>
    [SerializeField] private int photoWidth = 500;
    [SerializeField] private int photoHeight = 500;

    private float unitsPerPixel;
    private ScriptableTrend trend;

    private List<Item> items;
    /// <summary>
    /// Rebuilt before each photo and keyed by item id, so ids must be unique among scene items or
    /// Add rejects the repeat.
    /// </summary>
    [SerializeField] private Dictionary<int, Item> itemsWithIds;
    /// <summary>
    /// An item's first hit under a new trend resets its count to 0 before scoring, so that photo
    /// counts as a first shot.
    /// </summary>
    private Dictionary<int, int> photosTaken; // How many times did player take photo of the item
    

    public static event Action<Sprite, ScriptableItem, bool> onScreeShotTaken;

    void Start()
    {
        // The gap between the world points of screen pixels 0 and 1; e.g., 10 world units across
        // 1000 pixels gives 0.01.
        var point1 = Camera.main.ScreenToWorldPoint(Vector3.zero);
        var point2 = Camera.main.ScreenToWorldPoint(Vector3.right);
        unitsPerPixel = Vector3.Distance(point1, point2);
        
        UpdateAllSceneItems();

        photosTaken = new Dictionary<int, int>();
    }

    void Update()
    {
       
        if (Input.GetKeyDown(KeyCode.Escape))
        { 
            Ispaused = !Ispaused;
            PauseMenu.SetActive(Ispaused);
        }
        
        // Copied every frame, so the shared pause flag mirrors this one and TrendsManager stops
        // its timers with it.
        MainSceneManager.INSTANCE._globalPause = Ispaused;
        if (Ispaused)
        {
           
            return;
        }
       

        // A shot needs the phone open and the shared flag clear; once the flag is set, left clicks
        // do nothing here and right click still toggles the phone.
        if (isPhoneOpen && Input.GetMouseButtonDown(0) && !MainSceneManager.INSTANCE.phototaken)
        {
            TakePhoto();
            MainSceneManager.INSTANCE.phototaken = true;
        }
        else if (Input.GetMouseButtonDown(1))
        {
            isPhoneOpen = !isPhoneOpen;
            phone.SetActive(isPhoneOpen);
            if (isPhoneOpen)
            {
                Cursor.visible = false;
            } else
            {
                Cursor.visible = true;
            }
        }

        MovePhone();
    }

    private void UpdateAllSceneItems()
    {
         items = new List<Item>(FindObjectsOfType<Item>());
         itemsWithIds = new Dictionary<int, Item>();
         itemsWithIds.Clear();
         foreach(Item item in items)
         {
             itemsWithIds.Add(item.GetItemId(), item);
         }

    }
    
    private void MovePhone()
    {
        if (!isPhoneOpen)
        {
            return;
        }

        var mousePos = Input.mousePosition;

        // Keeps the whole frame on screen; e.g., a 1920-pixel-wide screen and width 500 bound x to
        // 250..1670.
        float xPos = Mathf.Min(Mathf.Max(photoWidth / 2, mousePos.x), Screen.width - photoWidth / 2);
        float yPos = Mathf.Min(Mathf.Max(photoHeight / 2, mousePos.y), Screen.height - photoHeight / 2);

        Vector3 smallSquarePos = Camera.main.ScreenToWorldPoint(new Vector3(xPos, yPos, 0));
        smallSquarePos.z = 0;
        smallSquarePos.y += 0.1f;

        phone.transform.position = smallSquarePos;
    }

    private string GetScreenShotName()
    {
        return string.Format("{0}/random.png", Application.dataPath);
    }

    private void MakeCameraCaptureSplash()
    {
        var img = whiteSprite.GetComponent<Image>();
        AudioManager.INSTANCE.PlayCameraSnap();
        img.DOFade(255, 0.05f).SetEase(Ease.OutFlash);
        img.DOFade(0, 0.5f).SetDelay(0.05f).SetEase(Ease.OutExpo);
    }

    private void TakePhoto()
    {
        MakeCameraCaptureSplash();
        UpdateAllSceneItems();
        
        var camera = Camera.main;
        var mousePos = Input.mousePosition;

        // Scoring runs before rendering with the raw mouse position, which GetOverlappingItems
        // clamps the same way MovePhone does.
        Tuple<bool, ScriptableItem> processingResults = ProcessImageBoundaries(mousePos);

        // The camera renders once into this texture, and ReadPixels copies from it because it is
        // the active render texture.
        RenderTexture screenTexture = new RenderTexture(Screen.width, Screen.height, 24);
        camera.targetTexture = screenTexture;
        Texture2D texture2D = new Texture2D(photoWidth, photoHeight, TextureFormat.RGB24, false);
        camera.Render();
        RenderTexture.active = screenTexture;

        // The crop's lower-left corner, clamped inside the screen; e.g., mouse x 100 with width
        // 500 gives max(0, -150) = 0.
        float screenShotXPos = Mathf.Min(Mathf.Max(0, mousePos.x - photoWidth / 2), Screen.width - photoWidth);
        // The read region, like screen space, has its origin at the bottom left.
        float screenShotYPos = Mathf.Min(Mathf.Max(0, mousePos.y - photoHeight / 2),
            Screen.height - photoHeight);
        
        texture2D.ReadPixels(new Rect(screenShotXPos, screenShotYPos, photoWidth, photoHeight), 0, 0);
        
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(screenTexture);

        byte[] bytes = texture2D.EncodeToPNG();
        Destroy(texture2D);

        // LoadImage resizes this 2x2 placeholder to the decoded PNG's size and leaves it readable
        // for GetPixel.
        Texture2D tx = new Texture2D(2, 2);
        tx.LoadImage(bytes);

        // Saturation boost: each channel moves away from the pixel's luma by changeAmount, with
        // negatives clamped to 0; e.g., r 0.6 with luma 0.5 gives -1.0 + 1.8 = 0.8.
        float changeAmount = 2;
        for (int y = 0; y < tx.height; y++)
        {
            for (int x = 0; x < tx.width; x++)
            {
                Color c = tx.GetPixel(x, y);
                double lum = 0.2989 * c.r + 0.5870 * c.g + 0.114 * c.b;
                c.r = Mathf.Max(0, Mathf.Min(255, (float) -lum * changeAmount + c.r * (1 + changeAmount)));
                c.g = Mathf.Max(0, Mathf.Min(255, (float) -lum * changeAmount + c.g * (1 + changeAmount)));
                c.b = Mathf.Max(0, Mathf.Min(255, (float) -lum * changeAmount + c.b * (1 + changeAmount)));
                tx.SetPixel(x, y, c);
            }
        }

        tx.Apply();
        onScreeShotTaken.Invoke(Sprite.Create(tx, new Rect(0.0f, 0.0f, photoWidth, photoHeight), new Vector2()),
            processingResults.Item2, processingResults.Item1);
        
        
    }

    public void OnbuttonPause()
    {
        Ispaused = !Ispaused;
        PauseMenu.SetActive(Ispaused);
    }

    /// <summary>
    /// Chooses the item a photo counts as and whether it is perfect, then stores likes and the new
    /// follower total on the shared state. A trend-category item wins among several, a lone item is
    /// taken as is, and otherwise a random filler is used.
    /// </summary>
    private Tuple<bool, ScriptableItem> ProcessImageBoundaries(Vector3 mousePos)
    {
        bool isPerfectPhoto = false;
        ScriptableItem item = null;
        // Starts at 1, so fillers earn a quarter of the base reward; a chosen item uses its count
        // of boundaries in frame.
        int boundariesAmount = 1;

        Dictionary<int, List<ItemBoundary>> overlappingItems = GetOverlappingItems(mousePos);
        int itemId = -1;

        if (trend != null)
        {
            foreach (var key in overlappingItems.Keys)
            {
                if (itemsWithIds.TryGetValue(key, out var value))
                {
                    if (value.GetScriptableItem().GetCategory() == trend.GetTrendCategory())
                    {
                        Debug.Log("Trend found");
                        itemId = key;
                        item = value.GetScriptableItem();
                        var usedItems = trend.GetUsedItems();
                        Debug.Log("USED ITEMS COUNT " + usedItems.Count);
                        // First photo of this item during the trend: it is recorded and its repeat
                        // count reset.
                        if (!usedItems.Contains(key))
                        {
                            usedItems.Add(key);
                            photosTaken[key] = 0;
                        }

                        break;
                    }
                }
            }
        }

        if (overlappingItems.Keys.Count == 1)
        {
            foreach (var key in overlappingItems.Keys)
            {
               
                if (itemsWithIds.TryGetValue(key, out var value))
                {
                    Debug.Log("One item found");
                    itemId = key;
                    item = value.GetScriptableItem();

                }
            }
        }

        if (itemId >= 0)
        {
            if (overlappingItems.TryGetValue(itemId, out var boundaries))
            {

                boundariesAmount = boundaries.Count;
                // Perfect needs exactly four of the item's boundaries inside the frame.
                isPerfectPhoto = boundariesAmount == 4;
            }
        }
        else if (overlappingItems.Keys.Count > 1)
        {
            Debug.Log("Multiple items");
            item = multipleItems[Random.Range(0, multipleItems.Count)];
        }
        else if (overlappingItems.Keys.Count <= 0)
        {
            Debug.Log("Nothing found");
            item = nothingItems[Random.Range(0, nothingItems.Count)];
        }

        // Fillers are not counted; for others this makes the count 1 on a first shot, which
        // GetRepeatModifier treats as full reward.
        if (item.GetCategory() != Category.NOTHING_MULTIPLE)
        {
            if (photosTaken.TryGetValue(item.GetId(), out var photoTakenTimes))
            {
                photosTaken[item.GetId()]++;
            }
            else
            {
                photosTaken.Add(item.GetId(), 1);
            }
        }

        if (isPerfectPhoto && GetRepeatModifier(item) < 0.99f)
        {
            isPerfectPhoto = false;
        }

        // Each of the four boundaries in frame earns a quarter of the base reward.
        var likes = GetLikesForPhoto(item, boundariesAmount / 4f);
        var followers = GetNewFollowerCount(item, boundariesAmount / 4f);
        followers = followers + Mathf.RoundToInt(MainSceneManager.INSTANCE._followers);
        MainSceneManager.INSTANCE._newfollowers = followers;
        MainSceneManager.INSTANCE._mylikesonpost = likes;
        return new Tuple<bool, ScriptableItem>(isPerfectPhoto, item);
    }

    /// <summary>
    /// Maps the recorded photo count for the item's id to a reward factor of 1, then 0.1, then 0;
    /// an id never recorded counts as first.
    /// </summary>
    private float GetRepeatModifier(ScriptableItem item)
    {
        if (photosTaken.TryGetValue(item.GetId(), out var photoTakenTimes))
        {
            switch (photoTakenTimes)
            {
                case 1:
                    Debug.Log("First time");
                    return 1f;
                case 2:
                    Debug.Log("Second time");
                    return 0.1f;
                default:
                    Debug.Log("3+ time");
                    return 0f;
            }
        }

        return 1f;
    }

    /// <summary>
    /// Open-rectangle test on x and y only, so a point on an edge is outside; e.g., centre (0,0)
    /// and size (4,2) need x in (-2,2).
    /// </summary>
    private bool IsBoundaryInRange(Vector3 boundaryPos, Vector2 boxSize, Vector2 capturePos)
    {
        float boxXMin = capturePos.x - boxSize.x / 2f;
        float boxXMax = capturePos.x + boxSize.x / 2f;
        float boxYMin = capturePos.y - boxSize.y / 2f;
        float boxYMax = capturePos.y + boxSize.y / 2f;

        return boundaryPos.x > boxXMin && boundaryPos.x < boxXMax &&
               boundaryPos.y > boxYMin && boundaryPos.y < boxYMax;
    }

    /// <summary>
    /// Maps each item id to its boundary markers inside the frame; items with none inside are left
    /// out, so the key count is the number of items in frame.
    /// </summary>
    private Dictionary<int, List<ItemBoundary>> GetOverlappingItems(Vector3 mousePos)
    {
        int width = Screen.width;
        int height = Screen.height;

        float xPos = Mathf.Min(Mathf.Max(photoWidth / 2, mousePos.x), width - photoWidth / 2);
        float yPos = Mathf.Min(Mathf.Max(photoHeight / 2, mousePos.y), height - photoHeight / 2);

        // The clamped centre is used, so the test matches the drawn and captured frame near screen
        // edges.
        var worldCapturePos = Camera.main.ScreenToWorldPoint(new Vector3(xPos, yPos, 0));
        

        Dictionary<int, List<ItemBoundary>> overlaps = new Dictionary<int, List<ItemBoundary>>();
        var xScale = unitsPerPixel * photoWidth;
        var yScale = unitsPerPixel * photoHeight;
        var boxSize = new Vector2(xScale, yScale);

        
        foreach (var item in items)
        {
            var boundariesInRange = new List<ItemBoundary>();
            foreach (var boundary in item.GetBoundaries())
            {
                if (IsBoundaryInRange(boundary.transform.position, boxSize, worldCapturePos))
                {
                    boundariesInRange.Add(boundary);
                }
            }

            if (boundariesInRange.Count > 0)
            {
                overlaps.Add(item.GetItemId(), boundariesInRange);
            }
        }
        
        return overlaps;
    }

    /// <summary>
    /// TrendsManager passes each new trend and null when one ends; emptying a new trend's used-item
    /// set lets each item's first photo under it count as a first shot.
    /// </summary>
    public void SetTrend(ScriptableTrend trend)
    {
        this.trend = trend;
        if (trend != null)
        {
            trend.ClearUsedItems();
        }
        
    }

    /// <summary>
    /// Random offset in [-d, d), rounded, where d = 5 + a tenth of the followers; e.g., 200
    /// followers give d = 25.
    /// </summary>
    private int GetVariableToLikesAndFollowers(ScriptableItem item)
    {
        float followerCount = MainSceneManager.INSTANCE._followers;
        float deltaRange = 5f + followerCount * 0.1f;
        return Mathf.RoundToInt(Random.Range(0, deltaRange * 2) - deltaRange);
    }

    /// <summary>
    /// E.g., 100 followers, modifier 1 and four boundaries give 10 + 200 * 1.5 = 310, doubled to
    /// 620 on a trend match, then offset and scaled by the repeat factor; never below 0.
    /// </summary>
    private int GetLikesForPhoto(ScriptableItem item, float perfectModifier)
    {
        float followerCount = MainSceneManager.INSTANCE._followers;
        float formula = (10 + (followerCount + 100) * 1.5f) * item.GetLikesModifier() * perfectModifier;

        if (trend != null)
        {
            if (trend.GetTrendCategory() == item.GetCategory())
            {
                formula *= 2f;
            }
        }

        formula += GetVariableToLikesAndFollowers(item);

        if (item.GetCategory() != Category.NOTHING_MULTIPLE)
        {
            formula *= GetRepeatModifier(item);
        }

        return Mathf.Max(Mathf.RoundToInt(formula), 0);
    }

    /// <summary>
    /// Same shape as the likes formula with base 100 + half the followers; e.g., 100 followers and
    /// a full frame give 150. Unlike likes, the result can be negative.
    /// </summary>
    private int GetNewFollowerCount(ScriptableItem item, float perfectModifier)
    {
        float followerCount = MainSceneManager.INSTANCE._followers;
        float formula =
            (100 + followerCount * 0.5f) * item.GetFollowerModifier() * perfectModifier;

        if (trend != null)
        {
            if (trend.GetTrendCategory() == item.GetCategory())
            {
                formula *= 2f;
            }
        }

        formula += GetVariableToLikesAndFollowers(item);

        if (item.GetCategory() != Category.NOTHING_MULTIPLE)
        {
            formula *= GetRepeatModifier(item);
        }

        
        return Mathf.RoundToInt(formula);
    }
}
