/*
 * Activates the managers object, and the panels object when assigned, during Awake.
 */
using UnityEngine;

public class Bootstrapper : MonoBehaviour
{
    public GameObject managers;
    public GameObject panels;

    void Awake()
    {
        managers.SetActive(true);
        if (panels != null) panels.SetActive(true);
    }
}
