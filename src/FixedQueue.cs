using System.Collections;

/// <summary>
/// FIFO queue whithe max size limit.
/// </summary>
public class FixedQueue : Queue
{
    private int maxLength;

    /// <summary>
    /// Fixeds the queue constructor.
    /// </summary>
    ///
    /// <param name="length">
    /// Max length of queue.
    /// </param>
    public FixedQueue(int length) : base(length) {
        // The length also sets the initial capacity, so a negative value throws in the base
        // constructor.
        maxLength = length;
    }

    /// <summary>
    /// Enqueue the specified o.
    /// </summary>
    /// <param name="o">O.</param>
    public override void Enqueue(object o) {
        // Drop the oldest item before adding, so Count never exceeds maxLength. With a length of
        // zero, Dequeue throws because the queue is empty.
        if (Count >= maxLength) {
            Dequeue();
        }

        base.Enqueue(o);
    }
}
