namespace Nordato.Domain.Types.Api
{
    /// <summary>
    /// Marks the data transfer objects of the policy engine (ECA: event, condition, action).
    /// </summary>
    public interface IEcaDto
    {
    }
}
