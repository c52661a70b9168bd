/*
 * Fills one history row: each entry of labels goes to the UILabel at the same index, with indices
 * 3 and 4 formatted as money.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
#pragma warning disable 108,114

public class itemHistory : MonoBehaviour
{
    /*case label index components*/
    // 0 name phien 
    // 1 id players
    // 2 name players
    // 3 bet money 
    // 4 give count

    public List<UILabel> listItemLabel;
    

    void Start()
    {

    }

    public void ShowItemHistory(object [] labels)
    {
        // An empty array leaves the row untouched; entries beyond listItemLabel are ignored.
        if(labels.Length> 0){

            gameObject.SetActive(true);

            for(int i = 0; i < labels.Length; i++)
            {
                if(i< listItemLabel.Count){
                    // Entries 3 and 4 must be boxed longs or the cast throws.
                    if (i == 3 || i == 4)
                    {
                        listItemLabel[i].text = AppUtils.FormatMoney((long)labels[i], true);
                    }else{
                        listItemLabel[i].text = labels[i].ToString();
                    }
                }
            }
        }
        
    }

    void Update()
    {

    }
}
