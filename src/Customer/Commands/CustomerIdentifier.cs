/*
 * Identifies a customer by a numeric Id; the parameterless constructor leaves it at 0.
 */
namespace Bratalor.Chargify.Domain.Customer.Commands
{
    public class CustomerIdentifier
    {
        public CustomerIdentifier()
        {

        }

        public CustomerIdentifier(long id)
        {
            Id = id;
        }

        public long Id { get; set; }
    }
}
