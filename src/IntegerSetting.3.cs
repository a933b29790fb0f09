using System.Security;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Management;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.AccessControl;
using Newtonsoft.Json.Serialization;
using System.Web;
internal sealed class IntegerSetting : SettingBase
{
	public override string c
	{
		get
		{
            return StringTable.a(16257);
		}
	}

	protected override string g
	{
		get
		{
            return StringTable.a(16309);
		}
	}

	protected override string h
	{
		get
		{
            return StringTable.a(16376);
		}
	}

	protected override string i
	{
		get
		{
            return StringTable.a(16370);
		}
	}

	public override string FormatValue(SettingContext context)
	{
		return context.t.i.ToString();
	}

	public override void ParseValue(SettingContext context, string text)
	{
		context.t.i = int.Parse(text);
	}
	internal static int ComputeConstant(int input) {
      int key = input;
      switch (key - unchecked(-(~(170377104 + 445227282 - 615602947)) >> 3)) {
      case 4 :
      return unchecked (~ (-358845721 + 689426267) + 330580528);
      case 7 :
	  return ~unchecked (-(-116549482) + -116549462);
      case 6 :
      return unchecked (- (148125080) - -148125203);
      case 8 :
	  return (-303818684 >> (1 + 1) ^ -75954751) << 4 >> 7;
      case 5 :
	  return unchecked (-(-125));
      case 9 :
	  return unchecked ((1802413402 >> 1) + -278252382) ^ 622954298;
      case 2 :
	  return unchecked (-1009515275 + 556173256 - -578852982 + -125510836);
      case 0 :
	  return (~173862124 ^ -173854829) >> 7;
      case 3 :
	  return unchecked (((306367626 ^ 527953620) + 569158289 ^ 260916928) + -548178359);
      case 16 :
	  return ~unchecked (564323668 + -564323647);
      case 12 :
	  return unchecked ((~-361095232 ^ 415494133) - 222695494);
      default :
	  return unchecked (- (-13749398) + 152422767) ^ -166172166;
      }
	}

}
