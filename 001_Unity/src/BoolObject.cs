/**
 * @brief bool's wrapper. 
 */
public class BoolObject
{
    public int _count = 0;
    private bool _originResult = true;
    public BoolObject(bool result = true)
    {
        reset(result);
    }

    private bool _result = true;
    public bool result
    {
        get
        {
            return _result;
        }
        set
        {
            // With origin true, false adds 1 and true subtracts 1, so setting false twice and then
            // true once leaves count 1 and result false.
            _count += !value ? _falseStep : _trueStep;
            _result = _originResult ? _count == 0 : _count != 0;
        }
    }

    private int _falseStep = 1;
    private int _trueStep = -1;

    public void clear()
    {
        reset(_originResult);
    }

    public void reset(bool result = true)
    {
        _originResult = result;
        _result = result;
        if (result)
        {
            _falseStep = 1;
            _trueStep = -1;
        }
        else
        {
            _falseStep = -1;
            _trueStep = 1;
        }
        _count = 0;
    }


}
