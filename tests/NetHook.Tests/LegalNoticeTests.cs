using System;
using NetHook;
using Xunit;

namespace NetHook.Tests;

public class LegalNoticeTests
{
    [Fact]
    public void AsPlainText_LaysOutBlocksInOrder()
    {
        string   text  = LegalNotice.AsPlainText();
        string[] lines = text.Split(Environment.NewLine);

        Assert.Equal(LegalNotice.Blocks[0].Text, lines[0]);
        // A heading follows a blank line; the paragraph under it follows the heading directly.
        int h = Array.IndexOf(lines, LegalNotice.Blocks[3].Text);
        Assert.Equal("", lines[h - 1]);
        Assert.Equal(LegalNotice.Blocks[4].Text, lines[h + 1]);
        Assert.Equal("  • " + LegalNotice.Blocks[5].Text, lines[h + 2]);
        // The Footnote is the last line, with no newline after it.
        Assert.Equal(LegalNotice.Blocks[^1].Text, lines[^1]);
        Assert.False(text.EndsWith(Environment.NewLine));
        Assert.DoesNotContain(LegalNotice.Title, text);
    }
}
