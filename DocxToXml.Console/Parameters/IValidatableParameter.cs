/*
 * Lets each parsed argument report whether its resolved state is usable.
 */
namespace DocxToXml.Console.Parameters
{
    public interface IValidatableParameter
    {
        bool IsValid();
    }
}
