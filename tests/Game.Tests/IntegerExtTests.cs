/*
 * Checks that ToCharsNonAlloc writes an integer's digits into a buffer at the given offset and
 * returns how many.
 */
using Xunit;

public class IntegerExtTests
{
    [Fact]
    public void ToCharsNonAlloc_WritesDigitsAtStart()
    {
        var buffer = new char[6];
        int n = 305.ToCharsNonAlloc(buffer, 2);
        Assert.Equal(3, n);
        Assert.Equal("305", new string(buffer, 2, 3));
        Assert.Equal(1, 0.ToCharsNonAlloc(buffer));
        Assert.Equal('0', buffer[0]);
    }
}
