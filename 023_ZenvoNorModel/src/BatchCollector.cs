/*
 * Holds no state and has only an empty public constructor.
 */
namespace ZenvoNor.Model
{
    public class BatchCollector
    {
        public BatchCollector() { }


    }
}
