/*
 * A plain holder for one integer Password value.
 */
namespace RateMe.Helpers
{
    public class Passwords
    {
        public int Password { get; set; }
    }
}
