namespace MireZa.Performance
{
 /// <summary>
 /// サーバ情報を入力する際の入力欄の入力制御を行うクラス
 /// </summary>
 public class InputGurad
 {
  /// <summary>
  /// 最小値の入力制御を行う
  /// </summary>
  /// <param name="value">入力数値</param>
  /// <param name="MinValue">最小値</param>
  public static decimal InputGuardMinnumber(decimal value, decimal MinValue)
  {
   if (value < MinValue)
   {
    value = MinValue;
   }
   return value;
  }

  /// <summary>
  /// 最大値の入力制御を行う
  /// </summary>
  /// <param name="value">入力数値</param>
  /// <param name="MaxValue">最大値</param>
  public static decimal InputGuardMaxnumber(decimal value, decimal MaxValue)
  {
   if (value > MaxValue)
   {
    value = MaxValue;
   }
   return value;
  }

  /// <summary>
  /// 最大値、最小値の入力制御を行う
  /// </summary>
  /// <param name="value">入力数値</param>
  /// <param name="MinValue">最小値</param>
  /// <param name="MaxValue">最大値</param>
  public static decimal InputGuardMaxMinNumber(decimal value, decimal MinValue, decimal MaxValue)
  {
   // The minimum is applied first, so if MinValue exceeds MaxValue the result is MaxValue.
   value = InputGuardMinnumber(value, MinValue);
   value = InputGuardMaxnumber(value, MaxValue);
   return value;
  }

  /// <summary>
  /// 科学表示指数表示が行えるかどうかをチェックする
  /// </summary>
  /// <param name="ch">入力文字</param>
  /// <returns>true:不可、false:可</returns>
  public static bool ScienceInputNumberCheck(char ch)
  {
   // Returns true to reject a key press; control characters for copy, paste, cut and undo are let
   // through.
   switch (ch)
   {
    // 半角数字と'.'、'e'、'E'、'+'、'-'を入力可能にする
    case (char)0x0003: // Ctrl+C
    case (char)0x0016: // Ctrl+V
    case (char)0x0018: // Ctrl+X
    case (char)0x001a: // Ctrl+Z
    case (char)0x0008: // Backspace
    case (char)0x0020: // Space
    case '+':
    case ',':
    case '-':
    case '.':
    case '0':
    case '1':
    case '2':
    case '3':
    case '4':
    case '5':
    case '6':
    case '7':
    case '8':
    case '9':
    case 'e':
    case 'E':
     return false;
    default:
     {
      return true;
     }
   }
  }

   /// <summary>
   /// テキストボックスの数字入力可能チェック
   /// </summary>
   /// <param name="ch">入力文字</param>
   /// <returns>true:入力不可、false:入力可能</returns>
   public static bool InputNumberCheck(char ch)
   {
       // Unlike the scientific check, space, signs, separators and exponent letters are rejected
       // here.
       switch (ch)
       {
           // 半角数字のみ入力可能にする
           case (char)0x0008: // Backspace
           case (char)0x0003: // Ctrl+C
           case (char)0x0016: // Ctrl+V
           case (char)0x0018: // Ctrl+X
           case (char)0x001a: // Ctrl+Z
           case '0':
           case '1':
           case '2':
           case '3':
           case '4':
           case '5':
           case '6':
           case '7':
           case '8':
           case '9':
               return false;
           default:
               {
                   return true;
               }
       }
   }

  /// <summary>
  /// 最大のポート番号を設定する
  /// </summary>
  public static string SetMaxPortNo(string port)
  {
   // A 5-digit string compares ordinally as numbers do, so "70000" is clamped to "65535"; longer
   // strings are always clamped.
   if (port.Length > 5 || (port.Length == 5 && string.CompareOrdinal("65535", port) < 0))
   {
       port = "65535";
   }

   // Only a lone "0" becomes "1"; inputs such as "00" pass through unchanged.
   if (port.Length == 1)
   {
       if (port[0] == '0')
       {
           port = "1";
       }
   }
   return port;
  }

  /// <summary>
  /// 指定した文字列が特定パターン(正規表現)に一致するかどうか調べる
  /// </summary>
  /// <param name="checkString">チェック文字列</param>
  /// <param name="patternString">パターン文字列</param>
  public static bool CheckInvalidString(string checkString, string patternString)
  {
   return System.Text.RegularExpressions.Regex.IsMatch(checkString, patternString);
  }
 }
}
