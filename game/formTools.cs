/*
 * Computes world positions for a group of units laid out in a formation around a base position.
 * Each call clears and refills one shared list and returns it. Disperse stacks congestion units
 * per spot and arranges the spots on a square-ish grid. Rectangle puts one unit per grid cell, and
 * triangle builds rows that grow by one unit each. The static instance is set in Awake, so callers
 * need the component to have woken first.
 */
using UnityEngine;
using System.Collections.Generic;

public class formTools : MonoBehaviour {
    public static formTools _instance;

    /// <summary>
    /// Reused across calls: the returned reference is this list, so a caller that keeps an earlier
    /// result sees it overwritten by the next call.
    /// </summary>
    private List<Vector3> positions = new List<Vector3>();
    public void Awake() {
        _instance = this;
    }

    public List<Vector3> setFormation(int number,Vector3 pos,float posOffsetX,float posOffsetY,FormationsType type,int congestion = 5){
        positions.Clear();        int autoLineNumber = 0;

        switch(type){
            case FormationsType.disperse:
                int groupCount =0;
                float x,y;

                // Ceiling division: 12 units with congestion 5 give 3 groups.
                if(number % congestion > 0){
                    groupCount = number/congestion +1;
                }
                else{
                    groupCount = number/congestion;
                }

                // Columns come from the group count, not the unit count: 3 groups give 2 columns.
                autoLineNumber = getLineAndList(groupCount);

                for(int i = 0 ; i < number ; i++){
                    positions.Add(pos);
                    // Integer division groups the units: with congestion 5 and 2 columns, unit 7
                    // is in group 1, column 1, row 0, so x = posOffsetX and y = 0.
                    x = (i/congestion%autoLineNumber) * posOffsetX;
                    y = (i/congestion/autoLineNumber) * posOffsetY;

                    positions[i] += Vector3.right * x;
                    positions[i] += Vector3.forward * y;
                }
                break;

            case FormationsType.rectangle:
                autoLineNumber = getLineAndList(number);

                for(int i = 0 ; i < number ; i++){
                    positions.Add(pos);

                    // Example: 10 units give 4 columns, so unit 5 sits at column 1, row 1.
                    x = ((i%autoLineNumber)*posOffsetX);
                    y = (i/autoLineNumber)*posOffsetY;

                    positions[i]+=Vector3.right*x;
                    positions[i]+=Vector3.forward*y;
                }
            break;

            case FormationsType.triangle:
                int unitIndex = 0;
                while(unitIndex < number){

                    // autoLineNumber starts at 0 and i runs up to it inclusive, so row r holds r +
                    // 1 units: 1, 2, 3 and so on, with the last row cut short when number runs
                    // out.
                    for(int i = 0; i <= autoLineNumber && unitIndex < number; unitIndex++,i++){
                        positions.Add(pos);

                        // x is centred by half the row index, not scaled by posOffsetX: in row 2
                        // with posOffsetX 1, units i = 0, 1, 2 get x = 2, 1, 0, and y = 2 *
                        // posOffsetY.
                        x = autoLineNumber * 0.5f - (i-1) * posOffsetX;
                        y = autoLineNumber * posOffsetY;

                        positions[unitIndex] += Vector3.right * x;
                        positions[unitIndex] += Vector3.forward * y;
                    }

                    autoLineNumber++;
                }            
            break;
        }

        return positions;
    }

    /// <summary>
    /// Returns the smallest res ≥ 2 whose square is at least count. So 10 gives 4, and 1 gives 2.
    /// </summary>
    private int getLineAndList(int count){     
        int res=1;

        do{
            res++;
        }
        while(count - (res*res)>0);

        return res;
    }
}
