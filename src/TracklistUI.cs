/*
 * Rotating track selector in which only the button at the current index is interactable, and the
 * background shows that track's sprite. DOTween turns the dial transform 32 degrees per step. Next
 * and Prev move the index with wrap-around; buttons can call them, and so can the mouse wheel
 * while the pointer is over this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class TracklistUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Image bg;
    [SerializeField] private Transform t;
    [SerializeField] private Button[] tracks;
    [SerializeField] private Sprite[] tracksBG;
    [SerializeField] private float rotationDuration;

    Button currentTrack;

    /// <summary>
    /// Any value past the last index becomes 0 and any negative value becomes the last index; with
    /// 5 tracks, 5 gives 0 and -1 gives 4.
    /// </summary>
    int index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;

            if (_index >= tracks.Length)
            {
                _index = 0;
            }
            else if (_index < 0)
            {
                _index = tracks.Length - 1;
            }
        }
    }

    private int _index;

    bool enter;

    /// <summary>
    /// Enabling restores the controls for the remembered index, which survives a disable; tracksBG
    /// must be at least as long as tracks.
    /// </summary>
    private void OnEnable()
    {
        for (int i = 0; i < tracks.Length; i++)
        {
            if(index != i)
            {
                tracks[i].interactable = false;
            }
            else
            {
                currentTrack = tracks[i];
                bg.sprite = tracksBG[index];
                currentTrack.interactable = true;
            }
        }
    }

    private void OnDisable()
    {

    }

    public void Next()
    {
        index++;
        OnChange();
    }

    public void Prev()
    {
        index--;
        OnChange();
    }

    void OnChange()
    {
        currentTrack.interactable = false;

        currentTrack = tracks[index];
        bg.sprite = tracksBG[index];
        
        // The angle is absolute, not added: index 3 turns to -96 degrees about Z, and wrapping
        // from the last track to 0 tweens back to 0.
        t.DORotate(-Vector3.forward * (32 * index), rotationDuration);

        currentTrack.interactable = true;
    }

    void Update()
    {

        if (enter)
        {
            // Scrolling up goes to the previous track and scrolling down to the next.
            if (Input.mouseScrollDelta.y > 0)
            {
                Prev();
                return;
            }
            if (Input.mouseScrollDelta.y < 0)
            {
                Next();
                return;
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        enter = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        enter = true;
    }
}
