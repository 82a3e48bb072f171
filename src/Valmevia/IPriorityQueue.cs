/*
 * Generic priority queue contract: push, pop, peek, and update by int index.
 */
namespace Valmevia
{
    public interface IPriorityQueue<T>
    {
        int Push(T item);

        T Pop();

        T Peek();

        void Update(int i);
    }
}
