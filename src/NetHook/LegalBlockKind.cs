namespace NetHook;

/// <summary>
/// How a <see cref="LegalBlock"/> is rendered. Intro and Paragraph look the same in both
/// renderers.
/// </summary>
public enum LegalBlockKind
{
    Intro,
    Heading,
    Paragraph,
    Bullet,
    Footnote,
}
