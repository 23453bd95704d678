/*
 * Counter that calls Confirm when Result has been called Count times; a count of 3 fires on the
 * third call. Finish only assigns the action.
 */
using System;

namespace Neon
{
    //■多重結果
    public class ResultMulti
    {
        public int Count = 0;
        public Action Confirm;
        public ResultMulti(int count)
        {
            Count = count;
        }
        public void Result()
        {
            --Count;
            // Only the exact step to zero fires; later calls go negative and do nothing.
            if (Count == 0)
            {
                Confirm();
            }           
        }
        //実行しなくても
        public void Finish(Action fn)
        {
            Confirm = fn;
        }
    }
}
