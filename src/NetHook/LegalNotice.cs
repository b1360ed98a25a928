/*
 * Holds a fixed, ordered list of tagged text blocks that together make up a legal notice, plus
 * title, subtitle and contact constants, and can flatten the list into one plain-text string. Each
 * block pairs a kind with its text, and the kind alone decides how a renderer formats it. Blocks
 * is built once by a static initializer and then only read. AsPlainText walks it in order, and the
 * installer window walks the same list to build styled controls, so the array's order and the kind
 * on each entry set the layout in both outputs.
 */
using System.Collections.Generic;
using System.Text;

namespace NetHook;

/// <summary>One block of the legal / licensing notice.</summary>
public sealed record LegalBlock(LegalBlockKind Kind, string Text);

/// <summary>
/// The legal / licensing notice shown to the user before installation.
/// Single source of truth - rendered into the installer-UI's legal page.
/// </summary>
public static class LegalNotice
{
    /// <summary>
    /// Title and Subtitle live outside Blocks, so AsPlainText never includes them; only the
    /// installer window shows them, in their own header controls.
    /// </summary>
    public const string Title        = "License & Legal Notice";
    public const string Subtitle     = "NetHook® is proprietary, copyrighted software of EvdaLin Inc. - read before use.";
    /// <summary>
    /// Contact is not read by Blocks: the reporting paragraph spells the same address out as
    /// literal text, so changing this constant leaves the paragraph unchanged and the two have to
    /// be edited together.
    /// </summary>
    public const string Contact      = "legal@licensing.example";

    /// <summary>
    /// The array is created once and the property has only a getter, so the list can't be swapped
    /// for another. Entry order is display order: an Intro first, then numbered sections that each
    /// open with a Heading followed by Paragraph and Bullet entries, and a single Footnote at the
    /// end. Adding a section means inserting a Heading and its body at the right place here,
    /// because no renderer sorts or groups the blocks.
    /// </summary>
    public static IReadOnlyList<LegalBlock> Blocks { get; } = new[]
    {
        new LegalBlock(LegalBlockKind.Intro,
            "This software product, NetHook (the “Software”), including its executable code, native hooking libraries, injector, user interface, documentation, branding, and all related components, is the proprietary and confidential property of EvdaLin Inc. (“EvdaLin”, “we”, “us”). The Software is licensed, not sold, and is protected by copyright, trademark, trade-secret, and other intellectual-property laws of the United States and other countries, as well as by international treaties. All rights not expressly granted to you are reserved by EvdaLin Inc."),

        new LegalBlock(LegalBlockKind.Heading, "1. License grant"),
        new LegalBlock(LegalBlockKind.Paragraph,
            "Subject to your full compliance with these terms and to a valid, active license or an unexpired evaluation (trial) period, EvdaLin grants you a limited, personal, revocable, non-exclusive, non-transferable, and non-sublicensable license to install and use the Software solely in object-code form, on the number of devices permitted by your license, and only for lawful purposes. This license confers no ownership interest in the Software whatsoever."),

        new LegalBlock(LegalBlockKind.Heading, "2. Prohibited conduct - piracy and cracking"),
        new LegalBlock(LegalBlockKind.Paragraph, "You shall NOT, and shall not permit, enable, or assist any third party to, directly or indirectly, do any of the following:"),
        new LegalBlock(LegalBlockKind.Bullet,
            "Copy, reproduce, publish, distribute, sell, resell, rent, lease, lend, sublicense, host, or otherwise make the Software available to any third party, except as expressly permitted;"),
        new LegalBlock(LegalBlockKind.Bullet,
            "Reverse engineer, decompile, disassemble, deobfuscate, or otherwise attempt to derive, reconstruct, or discover the source code, algorithms, or internal structure of the Software, except to the limited extent such activity cannot be prohibited by applicable mandatory law;"),
        new LegalBlock(LegalBlockKind.Bullet,
            "Modify, adapt, translate, patch, hex-edit, hot-patch, inject into, or create derivative works of the Software, or tamper with or alter any of its files, binaries, or memory;"),
        new LegalBlock(LegalBlockKind.Bullet,
            "Crack, defeat, disable, bypass, remove, or circumvent - or develop, distribute, or use any tool, loader, patch, keygen, serial generator, emulator, or method designed to crack, defeat, disable, bypass, remove, or circumvent - any license check, activation, registration, trial limitation, digital-rights-management, anti-tamper, integrity, obfuscation, or other technological protection measure of the Software;"),
        new LegalBlock(LegalBlockKind.Bullet,
            "Generate, distribute, traffic in, sell, share, publish, or use any counterfeit, stolen, leaked, or unauthorized license key, activation token, serial number, or credential, or use the Software with any such item;"),
        new LegalBlock(LegalBlockKind.Bullet,
            "Forge, spoof, proxy, emulate, intercept, or tamper with communications between the Software and EvdaLin’s licensing or update servers, or stand up a substitute or man-in-the-middle server for such communications;"),
        new LegalBlock(LegalBlockKind.Bullet,
            "Reset, extend, falsify, or otherwise manipulate the trial period, system clock, machine fingerprint, or stored license state in order to obtain use the Software is not licensed for;"),
        new LegalBlock(LegalBlockKind.Bullet,
            "Remove, obscure, or alter any copyright, trademark, proprietary, or other legal notice contained in or displayed by the Software; or"),
        new LegalBlock(LegalBlockKind.Bullet,
            "Use the Software in any manner that violates applicable law or any third party’s rights."),

        new LegalBlock(LegalBlockKind.Heading, "3. Anti-circumvention"),
        new LegalBlock(LegalBlockKind.Paragraph,
            "The Software employs technological measures that effectively control access to, and protect the rights of EvdaLin in, copyrighted material. Circumventing such measures, and manufacturing, importing, offering, or trafficking in technologies, products, services, or devices primarily designed or marketed for that purpose, is independently unlawful under the Digital Millennium Copyright Act (17 U.S.C. § 1201) and comparable laws in other jurisdictions, and is strictly prohibited regardless of any other provision of this notice."),

        new LegalBlock(LegalBlockKind.Heading, "4. Reservation of rights and trade secrets"),
        new LegalBlock(LegalBlockKind.Paragraph,
            "EvdaLin Inc. retains all right, title, and interest in and to the Software, including all copyrights, patents, trademarks, trade secrets, and other intellectual-property rights therein. The Software constitutes valuable confidential information and trade secrets of EvdaLin, and you agree to take reasonable measures to protect it from unauthorized access, use, or disclosure."),

        new LegalBlock(LegalBlockKind.Heading, "5. Termination"),
        new LegalBlock(LegalBlockKind.Paragraph,
            "This license and your right to use the Software terminate automatically, without notice, upon any breach of these terms - including any act of piracy, cracking, or circumvention described above. Upon termination you must immediately cease all use of the Software and permanently delete or destroy all copies in your possession or control. Termination is in addition to, and not in lieu of, any other remedy available to EvdaLin."),

        new LegalBlock(LegalBlockKind.Heading, "6. Legal consequences"),
        new LegalBlock(LegalBlockKind.Paragraph,
            "Unauthorized copying, distribution, cracking, or circumvention of the Software, and the use of pirated or unauthorized copies or keys, constitute copyright infringement and may violate civil and criminal laws, including but not limited to the U.S. Copyright Act (17 U.S.C. § 101 et seq.), the Digital Millennium Copyright Act (17 U.S.C. § 1201), the Computer Fraud and Abuse Act (18 U.S.C. § 1030), the Economic Espionage Act, and equivalent laws in other jurisdictions. Violators may be subject to civil liability - including statutory damages, actual damages, lost profits, disgorgement of profits, injunctive relief, and recovery of attorneys’ fees and costs - as well as criminal prosecution, fines, and imprisonment. EvdaLin Inc. actively monitors for, and intends to pursue to the fullest extent permitted by law, the unauthorized use, distribution, and cracking of the Software."),

        new LegalBlock(LegalBlockKind.Heading, "7. Authorized-use condition"),
        new LegalBlock(LegalBlockKind.Paragraph,
            "NetHook is a network-analysis and security-testing tool. You may use it only against systems, software, and traffic that you own or are expressly authorized in writing to test. You are solely responsible for ensuring your use complies with all applicable laws and authorizations. This notice does not grant any right to use the Software for unlawful interception or unauthorized access."),

        new LegalBlock(LegalBlockKind.Heading, "8. No warranty"),
        new LegalBlock(LegalBlockKind.Paragraph,
            "The Software is provided “AS IS” without warranty of any kind, and the foregoing terms apply in addition to any end-user license agreement (EULA) accepted at installation. In the event of a conflict, the signed or click-through EULA between you and EvdaLin Inc. controls."),

        new LegalBlock(LegalBlockKind.Heading, "Reporting and contact"),
        new LegalBlock(LegalBlockKind.Paragraph,
            "To report suspected piracy, cracking, or distribution of unauthorized copies or keys, or for licensing questions, contact EvdaLin Inc. at legal@licensing.example."),

        new LegalBlock(LegalBlockKind.Footnote,
            "This notice is provided for informational purposes, does not constitute legal advice, and does not waive or limit any right or remedy of EvdaLin Inc. © EvdaLin Inc. All rights reserved. NetHook is a trademark of EvdaLin Inc."),
    };

    /// <summary>The whole notice as plain text.</summary>
    public static string AsPlainText()
    {
        // Every block adds at least one full line, so the text grows one line per block plus one
        // blank line per heading.
        var sb = new StringBuilder();
        foreach (LegalBlock b in Blocks)
        {
            // Only Heading and Bullet get special layout. Intro, Paragraph and Footnote all fall
            // through to default and are written as they stand on their own line, so the plain
            // text doesn't mark the footnote as different.
            switch (b.Kind)
            {
                // The AppendLine() with no argument writes only a line break, so each heading gets
                // an empty line above it. After the Intro the output reads "intro text", an empty
                // line, then "1. License grant".
                case LegalBlockKind.Heading: sb.AppendLine().AppendLine(b.Text); break;
                // Bullets are indented by two spaces plus a bullet glyph so they stand apart from
                // the paragraph that introduces them.
                case LegalBlockKind.Bullet:  sb.Append("  • ").AppendLine(b.Text); break;
                default:                     sb.AppendLine(b.Text); break;
            }
        }
        // Trim drops the line break left by the final AppendLine, and it would also drop the blank
        // line if the first block were a Heading. With an empty Blocks list the result is an empty
        // string.
        return sb.ToString().Trim();
    }
}
