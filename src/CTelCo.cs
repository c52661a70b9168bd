/*
 * Telco record whose constructor starts ConvertValues as an empty int-to-int map.
 */
using System.Collections.Generic;

public class CTelCo
{
    public CTelCo()
    {
        this.ConvertValues = new Dictionary<int, int>();
    }

    public TelcoCode Id { get; set; }

    public Dictionary<int,int> ConvertValues { get; set; }
}
