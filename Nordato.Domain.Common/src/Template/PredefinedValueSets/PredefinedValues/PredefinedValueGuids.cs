/*
 * Holds many small predefined-value descriptors, each pairing a fixed Id with one display string
 * through two getters and no other state. Several strings repeat: "Warn" and "Prevent" each appear
 * under two classes with different Ids, so the text alone does not identify a value and the Id is
 * what tells them apart. Ids are written in mixed hexadecimal case, which Guid.Parse accepts
 * either way. Each read of Id parses its literal again, so a malformed literal throws
 * FormatException only when Id is first read, not when the code compiles.
 */
namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
	using System;

	/// <summary>
	/// The value is only the opening brace, a single character. A closing brace is not part of it.
	/// </summary>
	public class CurlyBracesPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("8479b134-e0ce-4dd2-9bbd-d42476bd114b"); }
		}
		public override string PredefinedValue
		{
			get { return "{"; }
		}
	}
	public class DropboxPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("A227DED8-3E18-42F1-AC71-9AD175224D08"); }
		}
		public override string PredefinedValue
		{
			get { return "Dropbox"; }
		}
	}
	/// <summary>
	/// The text is upper-case "DXL". Its Id literal is lower case, which Guid.Parse reads the same
	/// as upper case.
	/// </summary>
	public class DxlPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("071c60f1-c09a-4137-94ed-017cb7339869"); }
		}
		public override string PredefinedValue
		{
			get { return "DXL"; }
		}
	}
	public class EncryptPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("1ab67292-580f-4e75-a3ec-07a308cbddd0"); }
		}
		public override string PredefinedValue
		{
			get { return "Encrypt"; }
		}
	}
	/// <summary>
	/// "False" is capitalised the same way bool.ToString writes it.
	/// TruePredefinedValueSpecification holds the matching "True" under its own Id.
	/// </summary>
	public class FalsePredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("6d659914-6d0b-479c-a8ca-a0e4c41209e3"); }
		}
		public override string PredefinedValue
		{
			get { return "False"; }
		}
	}
	public class FileSharePredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("EA102C77-4C45-4FD6-A5B6-3F69EC55380E"); }
		}
		public override string PredefinedValue
		{
			get { return "FileShare"; }
		}
	}
	/// <summary>
	/// The text has spaces and mixed case, "Hide on Print". OnlyOnPrintPredefinedValueSpecification
	/// follows the same pattern.
	/// </summary>
	public class HideOnPrintPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("435CD361-4B4F-4A8D-9F14-27600849AF25"); }
		}
		public override string PredefinedValue
		{
			get { return "Hide on Print"; }
		}
	}
	/// <summary>
	/// Holds a full phrase with spaces, "In front of text", rather than a single token. A
	/// comparison has to match the spaces as well as the words.
	/// </summary>
	public class InFrontPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("68BE2EDA-0322-4EC2-B1FE-AC0719E12632"); }
		}
		public override string PredefinedValue
		{
			get { return "In front of text"; }
		}
	}
	public class InLinePredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("17A5E36B-9772-4D2A-A66E-47E1414967F6"); }
		}
		public override string PredefinedValue
		{
			get { return "In line with text"; }
		}
	}
	public class VeraPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("20DE96DA-131B-41E1-9707-7455ADB3E914"); }
		}
		public override string PredefinedValue
		{
			get { return "Vera"; }
		}
	}
	public class VoltageSecureMailPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("3B976FE0-E092-4F83-86E3-A803C5A736FE"); }
		}
		public override string PredefinedValue
		{
			get { return "Voltage SecureMail"; }
		}
	}
	public class IonicPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("5E27E031-EBE6-4B9C-9AAF-17D7CB97DF62"); }
		}
		public override string PredefinedValue
		{
			get { return "Ionic"; }
		}
	}

	/// <summary>
	/// This is the first of three item-type values, with the text "Mail". The Meeting and Task
	/// classes that follow each carry their own Id.
	/// </summary>
	public class ItemTypeMailPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("4A72C73B-950C-4120-8171-1E5A48F8B989"); }
		}
		public override string PredefinedValue
		{
			get { return "Mail"; }
		}
	}
	public class ItemTypeMeetingPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("B546BA55-AF7C-4A6E-8DD1-0BF7AA11E4F4"); }
		}
		public override string PredefinedValue
		{
			get { return "Meeting"; }
		}
	}
	public class ItemTypeTaskPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("3CF9D0A6-1051-4932-83DC-4D1A6EC6D8E4"); }
		}
		public override string PredefinedValue
		{
			get { return "Task"; }
		}
	}
	/// <summary>
	/// AlertExpandDescriptionParameterSpecification defaults to this same text "No".
	/// YesPredefinedValueSpecification holds "Yes" under a separate Id.
	/// </summary>
	public class NoPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("1571b657-e36a-4bd0-9f51-9902c47813cb"); }
		}
		public override string PredefinedValue
		{
			get { return "No"; }
		}
	}
	/// <summary>
	/// The text is "Number". StringPredefinedValueSpecification holds "String" under a separate Id.
	/// </summary>
	public class NumberPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("6a289729-b95b-47df-bde1-f95b36ca0918"); }
		}
		public override string PredefinedValue
		{
			get { return "Number"; }
		}
	}
	public class OneDrivePredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("F0A5ADEF-11EE-4778-BA30-0CD8DFB3B8C1"); }
		}
		public override string PredefinedValue
		{
			get { return "OneDrive"; }
		}
	}
	public class OnlyOnPrintPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("F1DABA9F-77D2-4D3C-8D6B-E4FC0DA42C94"); }
		}
		public override string PredefinedValue
		{
			get { return "Only on Print"; }
		}
	}
	/// <summary>
	/// Like the curly-brace value, this holds only the opening character.
	/// </summary>
	public class ParenthesisPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("13ca3072-c70e-4637-8d59-13e282c80c81"); }
		}
		public override string PredefinedValue
		{
			get { return "("; }
		}
	}
	/// <summary>
	/// "Log Only" contains a space. Together with the Prevent and Warn policy warning values below,
	/// it makes a group of three texts.
	/// </summary>
	public class PolicyWarningLogOnlyPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("af3b515d-20c1-4341-aa7e-e17c7ee084d6"); }
		}
		public override string PredefinedValue
		{
			get { return "Log Only"; }
		}
	}
	public class PolicyWarningPreventPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("197bac7a-3fba-4d0b-bfff-daef8df25780"); }
		}
		public override string PredefinedValue
		{
			get { return "Prevent"; }
		}
	}
	/// <summary>
	/// "Warn" here has the same text as SetClassificationSeverityWarnPredefinedValueSpecification
	/// but a different Id. The two parameter specifications that default to "Warn" match either one
	/// by text.
	/// </summary>
	public class PolicyWarningWarnPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("a8bfd80a-06b7-4538-ad43-9cd9e85b2a6b"); }
		}
		public override string PredefinedValue
		{
			get { return "Warn"; }
		}
	}
	/// <summary>
	/// Shares the text "Warn" with PolicyWarningWarnPredefinedValueSpecification; only the Id
	/// differs.
	/// </summary>
	public class SetClassificationSeverityWarnPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("236F4398-9A64-4341-9146-6C51292980F0"); }
		}
		public override string PredefinedValue
		{
			get { return "Warn"; }
		}
	}
	/// <summary>
	/// Shares the text "Prevent" with PolicyWarningPreventPredefinedValueSpecification; the Ids
	/// differ.
	/// </summary>
	public class SetClassificationSeverityPreventPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("BA20405E-9B37-49FE-B6F3-37552D9D253B"); }
		}
		public override string PredefinedValue
		{
			get { return "Prevent"; }
		}
	}
	public class SharePointPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("4F434BB8-5886-4966-A12F-4525CEF2F8EF"); }
		}
		public override string PredefinedValue
		{
			get { return "SharePoint"; }
		}
	}
	/// <summary>
	/// "Sign and Encrypt" is a value of its own with its own Id, not a combination of the Sign and
	/// Encrypt values.
	/// </summary>
	public class SignAndEncryptPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("ddb24fbf-eca3-4641-8bb0-647a9a780dcd"); }
		}
		public override string PredefinedValue
		{
			get { return "Sign and Encrypt"; }
		}
	}
	public class SignPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("3d3dc69c-07c6-44fe-a492-522da76dec6c"); }
		}
		public override string PredefinedValue
		{
			get { return "Sign"; }
		}
	}
	/// <summary>
	/// Holds only "[". It is a different value from SquarePredefinedValueSpecification, whose text
	/// is the word "Square".
	/// </summary>
	public class SquareBracketPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("21c78df0-0e9c-4f44-b312-9cbabaad63db"); }
		}
		public override string PredefinedValue
		{
			get { return "["; }
		}
	}
	public class SquarePredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("D0E4488D-8CC9-40F0-8F47-058B9E0054FF"); }
		}
		public override string PredefinedValue
		{
			get { return "Square"; }
		}
	}
	public class StringPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("189a0ed3-c419-46d5-abff-a84fd7135cbb"); }
		}
		public override string PredefinedValue
		{
			get { return "String"; }
		}
	}
	public class ThroughPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("124732B2-3D33-4624-92C5-2671598FE1DE"); }
		}
		public override string PredefinedValue
		{
			get { return "Through"; }
		}
	}
	public class TightPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("D8B66771-7ACE-442E-883C-3CAF3A74E179"); }
		}
		public override string PredefinedValue
		{
			get { return "Tight"; }
		}
	}
	public class TopAndBottomPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("5D640EF9-7A8D-4B84-85C4-0C03E858B39B"); }
		}
		public override string PredefinedValue
		{
			get { return "Top and bottom"; }
		}
	}
	/// <summary>
	/// The text is upper-case "TO", unlike most values here, which use capitalised words.
	/// </summary>
	public class ToPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("060755c5-5bfe-4cf3-b147-708433ffdb2b"); }
		}
		public override string PredefinedValue
		{
			get { return "TO"; }
		}
	}
	/// <summary>
	/// "True" is capitalised like bool.ToString output, so it differs from lower-case "true" under
	/// a case-sensitive comparison.
	/// </summary>
	public class TruePredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("91e1e68c-dfdf-45c4-a4dc-46fb786b71bc"); }
		}
		public override string PredefinedValue
		{
			get { return "True"; }
		}
	}
	public class YesPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("e314d12f-2c4c-48f5-9b7f-3d13d56077d6"); }
		}
		public override string PredefinedValue
		{
			get { return "Yes"; }
		}
	}
	public class ZipPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("2BBC6F37-20F0-400D-8422-B26DE5FBD91E"); }
		}
		public override string PredefinedValue
		{
			get { return "Zip"; }
		}
	}
}
