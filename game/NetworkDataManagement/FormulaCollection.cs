/*
 * Collects the numeric formulas for upgrade time, attribute gain, cost and experience behind a
 * single dispatcher. formulaSelect chooses a formula by number, unboxes the arguments from the
 * params array and returns the result boxed as object. Several formulas reuse the triangular
 * number n(n+1)/2 of a level. Integer division and (int) casts truncate intermediate and final
 * values.
 */
namespace NetworkDataManagement
{
public class FormulaCollection
{
    public FormulaCollection()
    { }
    /// <summary>
    /// Each argument must be boxed as exactly the type cast here. Unboxing a boxed int as float
    /// throws InvalidCastException, and too few arguments throws IndexOutOfRangeException. An
    /// unknown type number returns a boxed int 0.
    /// </summary>
    public object formulaSelect(int FormulaType,params object[] param)
    {
        switch(FormulaType)
        {
            case 1:
                return formula1((int)param[0]);
            case 2:
                // Case 2 adds a base value, param[0], to the attribute gain from formula2, which
                // takes the level, attribute level and ratio.
                return (float)param[0]+(float)formula2((int)param[1],(int)param[2],(float)param[3]);
            case 3:
                return formula3((int)param[0], (int)param[1]);
            case 4:
                return formula4((int)param[0], (int)param[1], (int)param[2]);
            case 5:
                return formula5((int)param[0], (int)param[1], (float)param[2]);
            case 6:
                return formula6((float)param[0], (int)param[1], (float)param[2]);
            case 7:
                return formula7((int)param[0], (int)param[1]);
            case 8:
                return formula8((int)param[0], (int)param[1]);
            case 9:
                return formula9((int)param[0], (int)param[1]);
            default:
                return 0;
        }
    }
    //更新时间(秒)
    private object formula1(int level)
    {
        // (level+1)/2 is integer division. For level 3: temp = 6 + 2 = 8, squared is 64, times 60
        // gives 3840 seconds.
        int temp=(level*2)+((level+1)/2);
        int result = temp*temp;
        return (result * 60);
    }//公式1
    /**
    * 公式计算：属性提升(最大提升属性为60，4个属性，4个(60/5)*(5/2)=240)
    * #########################################################
    *          总属性1     总属性2           总属性3     总属性4
    * UnitLevel*Ratio   UnitLevel*2Ratio  UnitLevel*3Ratio   ... 相隔比率为Ratio
    *               |                 |                 |
    * ======================================================
    * ^|UnitLevel|UnitLevel+1|UnitLevel+2|UnitLevel+3|UnitLevel+4|...|UnitLevel+n
    * ---|-----------------|-----------------------
    * v|V1|V2|V3|V4|V5|...|Vn
    * 
    * ------------------领域系数为：k Vn-1
    * 
    * 求和（max(k Vn-1)*UnitLevel/attributeLevel）
    * UnitLevel 数值根据实际单位级别获得，attributeLevel 数值有玩家点击升级获得,参数requireLevel
    * max(k Vn-1)是需要解锁的属性等级的前一个数值对应的最大属性值 最大60
    * Vn=n*Ratio
    * 近似：(UnitLevel+2)(UnitLevel+3)/2/attributeLevel   （公式1）
    * #########################################################
    * 单位各项升级后本身等级对应的属性数值相加（公式2）
    * #########################################################
    * 递增公式 Value = Ratio*n(n-1)/2   （Ratio*UnitLevel(UnitLevel-1)/2）
    * #########################################################
    * 然后（当前的属性等级段属性公式+当前的unit属性公式  最后就是属性数值）
    */
    private object formula2(int level, float attributeLevel, float ratio)//公式2
    {
        float result = 0;
        float stageRatio = 600f/360;
        float sum = ratio * stageRatio * level;
        int steps=level +2;
        // The triangular denominator uses integer arithmetic. For level 2, attributeLevel 1, ratio
        // 3: sum = 3*(5/3)*2 = 10, steps 4 gives a divisor of 10, and average = 1.
        float average = sum/ (steps*(steps+1)/2);
        result = attributeLevel * (attributeLevel + 1) / 2 *average;
        if(level>1)
        {
            // Adds the gain the unit level carries itself. In the example: (1*2/2)*(5/3)*3 = 5,
            // for a total of 1 + 5 = 6.
            result += ((level-1) * level / 2 * stageRatio * ratio);
        }
        return  result;
    }
    /****************************************************************************/
    //花费
    private object formula3(int level, int UnlockPrice)
    {
        // For level 3 and price 100: 100*0.1*(6+2) = 80, and the cast truncates any fraction.
        float value = UnlockPrice * 0.1f * (level * 2 + ((level + 1) / 2));
        return (int)value;
    }
    //总花费
    private object formula4(int level, int attributeLevel, int UnlockPrice)
    {
        // 2f/4 is 0.5. For level 3, attributeLevel 2, price 1000: 1000*0.01*0.5*(4+3+2) = 45.
        float value = UnlockPrice * 0.01f  * 2f / 4 * ((level-1) * 2 + (level-1) * level / 2 + attributeLevel);
        return (int)value;
    }
    //当前付出
    private object formula5(int level,float attributeLevel,float ratio)
     {
        float result=0;
        float stageRatio =600f/360;
        float sum =ratio*stageRatio*level;
        int steps = level + 2;
        float average = sum/ (steps*(steps+1)/2);
        // Uses the same per-step average as formula2 but grows linearly with attributeLevel
        // instead of triangularly.
        result = average*attributeLevel;
        return result;
     }
    //总界面科技的引用=ParameterX*Level*(Level+1)/2*k,Level为科技本身的等级
    private object formula6(float number,int level,float divisor)
    {
        // level is replaced by its triangular number, so level 3 multiplies by 6.
        level = level * (level + 1) / 2;
        return(number*level*divisor);
    }
    /*******上面是组合公式，下面仅为单个公式********/
    //科技经验
    private object formula7(int Reward,int level)
    {
        // Truncated toward zero: reward 10 at level 3 gives 12.
        return (int)(Reward * level * 0.4f);
    }
    //经验花费
    private object formula8(int level, int UnlockPrice)
    {
        level = level * (level + 1) / 2;
        // Level 3 becomes 6, so a price of 10 costs 30.
        return (int)(UnlockPrice * level * 0.5);
    }
    //升级时间
    private object formula9(int level, int UnlockPrice)
    {
        level = level * (level + 1) / 2;
        int time = level * level * UnlockPrice;
        // Integer division converts to whole hours and drops the remainder. Level 2 becomes 3, so
        // price 1000 gives 9000/3600 = 2.
        return (time/60/60);
    }
}
}
