/*
 * Opens a fixed web address through Application.OpenURL when GotoPelbevexSpace__ runs.
 */
using UnityEngine;
public class GotoPelbevexSpace:MonoBehaviour
{
    public void GotoPelbevexSpace__()
    {
        Application.OpenURL("https://space.example/00000000");
    }
}
