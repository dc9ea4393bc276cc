using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class superscaler20000 : MonoBehaviour
{
    public Text TBC;
    // Start is called before the first frame update
    void Start()
    {
        // Grows over 4 s and fades out from 3.2 s; TBC fades in at 5 s.
        transform.DOScale(5, 4);
        GetComponent<Image>().DOFade(0, 0.8f).SetDelay(3.2f);
        TBC.DOFade(1, 0.2f).SetDelay(5f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
