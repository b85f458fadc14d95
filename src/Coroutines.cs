/*
 * Steps a list of enumerators once per Update call. Any enumerator a routine yields is driven to
 * completion before that routine resumes. Routines that finish are dropped from the list, while
 * Start and StopAll only edit it.
 */
using System.Collections;
using System.Collections.Generic;

public class Coroutines
{
    public int Count { get { return routines.Count; } }
    public bool Running { get { return ( routines.Count > 0 ); } }

    public void Start( IEnumerator routine )
    {
        routines.Add( routine );
    }

    public void StopAll()
    {
        routines.Clear();
    }

    public void Update()
    {
        int i = 0;

        while ( i < routines.Count )
        {
            if ( routines[i].Current is IEnumerator == true && MoveNext( (IEnumerator)routines[i].Current ) == true )
            {
                // do nothing
            }
            else if ( routines[i].MoveNext() == false )
            {
                // Decrementing i cancels the i++ below, so the item that slides into slot i is not
                // skipped.
                routines.RemoveAt( i-- );
            }

            i++;
        }
    }

    private bool MoveNext( IEnumerator routine )
    {
        // 재귀
        if ( routine.Current is IEnumerator )
        {
            // Recursion reaches the deepest yielded enumerator, and a parent advances only once
            // its child returns false.
            if ( MoveNext( (IEnumerator)routine.Current ) == true )
            {
                return true;
            }
        }

        return routine.MoveNext();
    }

    private List<IEnumerator> routines = new List<IEnumerator>();
}
