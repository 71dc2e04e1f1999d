/*
 * A CommonButton that shows imageSelected or imageNormal on its own Image, depending on checkMark.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonCheckbox : CommonButton
{
    public Sprite imageNormal;
    public Sprite imageSelected;

    private bool _checkMark = false;
    public bool checkMark
    {
        get
        {
            return _checkMark;
        }
        set
        {
            // The sprite is swapped only on a real change. Start applies the first sprite, because
            // the field starts false without passing through the setter.
            if (_checkMark != value)
            {
                _checkMark = value;
                this.gameObject.GetComponent<Image>().sprite = _checkMark ? imageSelected : imageNormal;  
            }            
        }
    }

    // Use this for initialization
    void Start()
    {
        this.gameObject.GetComponent<Image>().sprite = _checkMark ? imageSelected : imageNormal;
    }

    // Update is called once per frame
    void Update()
    {

    }    
}
