/*
 * Entry in a selection panel. Awake sets Button from this object's own Button component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    public Button Button;
    public GameObject Prefab;

    private bool _isClicked;

    private void Awake()
    {
        Button = GetComponent<Button>();
    }
}
