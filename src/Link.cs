/*
 * Opens the serialized address, or one given to the static overload, through Application.OpenURL.
 */
using UnityEngine;

public class Link : MonoBehaviour
{
    [SerializeField] private string URL;

    public void GoTo()
    {
        Application.OpenURL(URL);
    }
    public static void GoTo(string _URL)
    {
        Application.OpenURL(_URL);
    }
}
