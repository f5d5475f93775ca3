/*
 * Something that can be started, exposing its list of end listeners.
 */
using System.Collections.Generic;

public interface IPlay
{
    void Begin();
    List<EventDelegate> OnEnd { get; }
}
