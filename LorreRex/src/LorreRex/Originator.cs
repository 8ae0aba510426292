/*
 * Lists three sources of a classification: ad hoc, forced user, or agent.
 */
namespace LorreRex
{
  enum Originator
    {
        Adhoc,
        ForcedUser,
        Agent
    }
}
