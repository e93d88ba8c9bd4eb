using UnityEngine;
using HDTextLanguage;
public class TextCode : MonoBehaviour
{
    public GameObject Me;
    public BoxCollider2D MeBox;
    public Transform MeTransform;

    public GameObject Other;
    public BoxCollider2D OtherBox;
    public Transform OtherTransform;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
