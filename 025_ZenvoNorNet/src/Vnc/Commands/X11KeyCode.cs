namespace ZenvoNor.Net.Vnc.Commands
{
    /// <summary>
    /// Key symbols sent in key events. The underlying type is uint so a value can be written
    /// straight into a 32-bit key field. Many members share a value on purpose (aliases such as
    /// Prior/Page_Up or F11/L1). Because of this, Enum.ToString and Enum.GetName may return either
    /// alias name, and a switch cannot list two aliases as separate cases.
    /// </summary>
    public enum X11KeyCode : uint
    {
        /// <summary>
        /// Uses more bits than any other member here; treat it as "no key" rather than sending it
        /// as a keystroke.
        /// </summary>
        XK_VoidSymbol = 0x0FFFFFF,	/* void symbol */

        
        /*
         * TTY function keys, cleverly chosen to map to ASCII, for convenience of
         * programming, but could have been arbitrary (at the cost of lookup
         * tables in client code).
         */

        XK_BackSpace				= 0x0FF08,	/* back space, back char */
		/// <summary>
		/// In this group the low byte matches the ASCII control code. For example, Tab 0xFF09 has
		/// low byte 0x09 (HT), and Return 0xFF0D has low byte 0x0D (CR).
		/// </summary>
		XK_Tab						= 0x0FF09,
		XK_Linefeed					= 0x0FF0A,	/* Linefeed, LF */
		XK_Clear					= 0x0FF0B,
		XK_Return					= 0x0FF0D,	/* Return, enter */
		XK_Pause					= 0x0FF13,	/* Pause, hold */
		XK_Scroll_Lock				= 0x0FF14,
		XK_Sys_Req					= 0x0FF15,
		XK_Escape					= 0x0FF1B,
		/// <summary>
		/// Delete breaks the pattern of this group: its low byte 0xFF matches ASCII DEL only in its
		/// low 7 bits (0x7F).
		/// </summary>
		XK_Delete					= 0x0FFFF,	/* Delete, rubout */



        /* International & multi-key character composition */
        XK_Multi_key				= 0x0FF20,	/* multi-key character compose */
        /// <summary>
        /// Shares 0xFF37 with XK_Kanji_Bangou below, so the two names are interchangeable.
        /// </summary>
        XK_Codeinput				= 0x0FF37,  
        XK_SingleCandidate			= 0x0FF3C,
        /// <summary>
        /// Shares 0xFF3D with XK_Zen_Koho below.
        /// </summary>
        XK_MultipleCandidate		= 0x0FF3D,
        /// <summary>
        /// Shares 0xFF3E with XK_Mae_Koho below. The block is not in numeric order, so check the
        /// values before adding members.
        /// </summary>
        XK_PreviousCandidate		= 0x0FF3E,

        /* Japanese keyboard support */
        XK_Kanji					= 0x0FF21,	/* Kanji, Kanji convert */
        XK_Muhenkan					= 0x0FF22,	/* Cancel Conversion */
        XK_Henkan_Mode				= 0x0FF23,	/* Start/Stop Conversion */
        /// <summary>
        /// Alias of XK_Henkan_Mode; both are 0xFF23.
        /// </summary>
        XK_Henkan					= 0x0FF23,
        XK_Romaji					= 0x0FF24,	/* to Romaji */
        XK_Hiragana					= 0x0FF25,	/* to Hiragana */
        XK_Katakana					= 0x0FF26,	/* to Katakana */
        XK_Hiragana_Katakana		= 0x0FF27,	/* Hiragana/Katakana toggle */
        XK_Zenkaku					= 0x0FF28,	/* to Zenkaku */
        XK_Hankaku					= 0x0FF29,	/* to Hankaku */
        XK_Zenkaku_Hankaku			= 0x0FF2A,	/* Zenkaku/Hankaku toggle */
        XK_Touroku					= 0x0FF2B,	/* Add to Dictionary */
        XK_Massyo					= 0x0FF2C,	/* Delete from Dictionary */
        XK_Kana_Lock				= 0x0FF2D,	/* Kana Lock */
        XK_Kana_Shift				= 0x0FF2E,	/* Kana Shift */
        XK_Eisu_Shift				= 0x0FF2F,	/* Alphanumeric Shift */
        XK_Eisu_toggle				= 0x0FF30,	/* Alphanumeric toggle */
        XK_Kanji_Bangou				= 0x0FF37,	/* Codeinput */
        XK_Zen_Koho					= 0x0FF3D,	/* Multiple/All Candidate(s) */
        XK_Mae_Koho					= 0x0FF3E,	/* Previous Candidate */

        /* Cursor control & motion */

        XK_Home						= 0x0FF50,
        XK_Left						= 0x0FF51,	/* Move left, left arrow */
        XK_Up						= 0x0FF52,	/* Move up, up arrow */
        XK_Right					= 0x0FF53,	/* Move right, right arrow */
        XK_Down						= 0x0FF54,	/* Move down, down arrow */
        XK_Prior					= 0x0FF55,	/* Prior, previous */
        /// <summary>
        /// Alias of XK_Prior; both are 0xFF55.
        /// </summary>
        XK_Page_Up					= 0x0FF55,
        XK_Next						= 0x0FF56,	/* Next */
        /// <summary>
        /// Alias of XK_Next; both are 0xFF56.
        /// </summary>
        XK_Page_Down				= 0x0FF56,
        XK_End						= 0x0FF57,	/* EOL */
        XK_Begin					= 0x0FF58,	/* BOL */


        /* Misc Functions */
        XK_Select					= 0x0FF60,	/* Select, mark */
        XK_Print					= 0x0FF61,
        XK_Execute					= 0x0FF62,	/* Execute, run, do */
        XK_Insert					= 0x0FF63,	/* Insert, insert here */
        XK_Undo						= 0x0FF65,
        XK_Redo						= 0x0FF66,	/* Redo / Again, repeat */
        XK_Menu						= 0x0FF67,
        XK_Find						= 0x0FF68,	/* Find, search */
        XK_Cancel					= 0x0FF69,	/* Cancel, stop, abort, exit */
        XK_Help						= 0x0FF6A,	/* Help */
        XK_Break					= 0x0FF6B,
        XK_Mode_switch				= 0x0FF7E,	/* Character set switch */
        /// <summary>
        /// Alias of XK_Mode_switch; both are 0xFF7E.
        /// </summary>
        XK_script_switch			= 0x0FF7E,	/* Alias for mode_switch */
        XK_Num_Lock					= 0x0FF7F,

        /* Keypad Functions, keypad numbers cleverly chosen to map to ASCII */
        XK_KP_Space					= 0x0FF80,	/* space */
        /// <summary>
        /// Keypad values mirror ASCII in their low 7 bits. For example, KP_Tab 0xFF89 &amp; 0x7F =
        /// 0x09, and KP_Enter 0xFF8D &amp; 0x7F = 0x0D.
        /// </summary>
        XK_KP_Tab					= 0x0FF89,
        XK_KP_Enter					= 0x0FF8D,	/* enter */
        XK_KP_F1					= 0x0FF91,	/* PF1, KP_A, ... */
        XK_KP_F2					= 0x0FF92,
        XK_KP_F3					= 0x0FF93,
        XK_KP_F4					= 0x0FF94,
        XK_KP_Home					= 0x0FF95,	
        XK_KP_Left					= 0x0FF96,
        XK_KP_Up					= 0x0FF97,
        XK_KP_Right					= 0x0FF98,
        XK_KP_Down					= 0x0FF99,
        XK_KP_Prior					= 0x0FF9A,
        /// <summary>
        /// Alias of XK_KP_Prior; both are 0xFF9A.
        /// </summary>
        XK_KP_Page_Up				= 0x0FF9A,
        XK_KP_Next				    = 0x0FF9B,
        /// <summary>
        /// Alias of XK_KP_Next; both are 0xFF9B.
        /// </summary>
        XK_KP_Page_Down				= 0x0FF9B,
        XK_KP_End					= 0x0FF9C,
        XK_KP_Begin					= 0x0FF9D,
        XK_KP_Insert				= 0x0FF9E,
        XK_KP_Delete				= 0x0FF9F,
        /// <summary>
        /// Listed out of numeric order: 0xFFBD falls after KP_9, and its low 7 bits are 0x3D, ASCII
        /// '='.
        /// </summary>
        XK_KP_Equal					= 0x0FFBD,	/* equals */
        /// <summary>
        /// The operator keys follow the same rule as the other keypad keys. For example,
        /// KP_Multiply 0xFFAA &amp; 0x7F = 0x2A ('*'), and KP_Divide 0xFFAF gives 0x2F ('/').
        /// </summary>
        XK_KP_Multiply				= 0x0FFAA,
        XK_KP_Add					= 0x0FFAB,
        XK_KP_Separator				= 0x0FFAC,	/* separator, often comma */
        XK_KP_Subtract				= 0x0FFAD,
        XK_KP_Decimal				= 0x0FFAE,
        XK_KP_Divide				= 0x0FFAF,
        /// <summary>
        /// KP_0..KP_9 run from 0xFFB0 to 0xFFB9, so a digit d maps to 0xFFB0 + d. For example, KP_7
        /// = 0xFFB0 + 7 = 0xFFB7.
        /// </summary>
        XK_KP_0						= 0x0FFB0,	
        XK_KP_1						= 0x0FFB1,
        XK_KP_2						= 0x0FFB2,
        XK_KP_3						= 0x0FFB3,
        XK_KP_4						= 0x0FFB4,
        XK_KP_5						= 0x0FFB5,
        XK_KP_6						= 0x0FFB6,
        XK_KP_7						= 0x0FFB7,
        XK_KP_8						= 0x0FFB8,
        XK_KP_9						= 0x0FFB9,


        /*
         * Auxilliary Functions; note the duplicate definitions for left and right
         * function keys;  Sun keyboards and a few other manufactures have such
         * function key groups on the left and/or right sides of the keyboard.
         * We've not found a keyboard with more than 35 function keys total.
         */

        XK_F1						= 0xFFBE,
        /// <summary>
        /// Written without the leading zero but in the same 0xFFxx range as the other groups.
        /// F1..F35 run contiguously, so Fn = 0xFFBE + (n - 1). For example, F12 = 0xFFBE + 11 =
        /// 0xFFC9.
        /// </summary>
        XK_F2						= 0xFFBF,
        XK_F3						= 0xFFC0,
        XK_F4						= 0xFFC1,
        XK_F5						= 0xFFC2,
        XK_F6						= 0xFFC3,
        XK_F7						= 0xFFC4,
        XK_F8						= 0xFFC5,
        XK_F9						= 0xFFC6,
        XK_F10						= 0xFFC7,
        XK_F11						= 0xFFC8,
        /// <summary>
        /// From F11 on, every function key has an L or R alias with the same value: L1..L10 equal
        /// F11..F20, and R1..R15 equal F21..F35.
        /// </summary>
        XK_L1						= 0xFFC8,
        XK_F12						= 0xFFC9,
        XK_L2						= 0xFFC9,
        XK_F13						= 0xFFCA,
        XK_L3						= 0xFFCA,
        XK_F14						= 0xFFCB,
        XK_L4						= 0xFFCB,
        XK_F15						= 0xFFCC,
        XK_L5						= 0xFFCC,
        XK_F16						= 0xFFCD,
        XK_L6						= 0xFFCD,
        XK_F17						= 0xFFCE,
        XK_L7						= 0xFFCE,
        XK_F18						= 0xFFCF,
        XK_L8						= 0xFFCF,
        XK_F19						= 0xFFD0,
        XK_L9						= 0xFFD0,
        XK_F20						= 0xFFD1,
        XK_L10						= 0xFFD1,
        XK_F21						= 0xFFD2,
        XK_R1						= 0xFFD2,
        XK_F22						= 0xFFD3,
        XK_R2						= 0xFFD3,
        XK_F23						= 0xFFD4,
        XK_R3						= 0xFFD4,
        XK_F24						= 0xFFD5,
        XK_R4						= 0xFFD5,
        XK_F25						= 0xFFD6,
        XK_R5						= 0xFFD6,
        XK_F26						= 0xFFD7,
        XK_R6						= 0xFFD7,
        XK_F27						= 0xFFD8,
        XK_R7						= 0xFFD8,
        XK_F28						= 0xFFD9,
        XK_R8						= 0xFFD9,
        XK_F29						= 0xFFDA,
        XK_R9						= 0xFFDA,
        XK_F30						= 0xFFDB,
        XK_R10						= 0xFFDB,
        XK_F31						= 0xFFDC,
        XK_R11						= 0xFFDC,
        XK_F32						= 0xFFDD,
        XK_R12						= 0xFFDD,
        XK_F33						= 0xFFDE,
        XK_R13						= 0xFFDE,
        XK_F34						= 0xFFDF,
        XK_R14						= 0xFFDF,
        XK_F35						= 0xFFE0,
        /// <summary>
        /// F35 at 0xFFE0 is the last function key; the next value, 0xFFE1, is the first modifier.
        /// </summary>
        XK_R15						= 0xFFE0,

        /* Modifiers */

        XK_Shift_L					= 0x0FFE1,	/* Left shift */
        /// <summary>
        /// Left and right versions of a modifier have distinct values, so a key-up must send the
        /// same side that was pressed.
        /// </summary>
        XK_Shift_R					= 0x0FFE2,	/* Right shift */
        XK_Control_L				= 0x0FFE3,	/* Left control */
        XK_Control_R				= 0x0FFE4,	/* Right control */
        XK_Caps_Lock				= 0x0FFE5,	/* Caps lock */
        XK_Shift_Lock				= 0x0FFE6,	/* Shift lock */

        /// <summary>
        /// Meta, Alt, Super and Hyper are separate symbols; sending Alt_L does not imply Meta_L.
        /// </summary>
        XK_Meta_L					= 0x0FFE7,	/* Left meta */
        XK_Meta_R					= 0x0FFE8,	/* Right meta */
        XK_Alt_L					= 0x0FFE9,	/* Left alt */
        XK_Alt_R					= 0x0FFEA,	/* Right alt */
        XK_Super_L					= 0x0FFEB,	/* Left super */
        XK_Super_R					= 0x0FFEC,	/* Right super */
        XK_Hyper_L					= 0x0FFED,	/* Left hyper */
        XK_Hyper_R					= 0x0FFEE,	/* Right hyper */

        /*
         * ISO 8859-1 = Unicode U+0020 .. U+00FF
         * Byte 3 = 0
         */

        XK_space					= 0x020,  /* U+0020 SPACE */
        /// <summary>
        /// From here on, each value equals its Unicode code point. A char in U+0020..U+007E or
        /// U+00A0..U+00FF can be cast directly to this enum. For example, 'A' (0x41) becomes XK_A.
        /// </summary>
        XK_exclam					= 0x021,  /* U+0021 EXCLAMATION MARK */
        XK_quotedbl					= 0x022,  /* U+0022 QUOTATION MARK */
        XK_numbersign				= 0x023,  /* U+0023 NUMBER SIGN */
        XK_dollar					= 0x024,  /* U+0024 DOLLAR SIGN */
        XK_percent					= 0x025,  /* U+0025 PERCENT SIGN */
        XK_ampersand				= 0x026,  /* U+0026 AMPERSAND */
        XK_apostrophe				= 0x027,  /* U+0027 APOSTROPHE */
        /// <summary>
        /// Deprecated alias of XK_apostrophe (0x27); prefer the non-deprecated name in new code.
        /// </summary>
        XK_quoteright				= 0x027,  /* deprecated */
        XK_parenleft				= 0x028,  /* U+0028 LEFT PARENTHESIS */
        XK_parenright				= 0x029,  /* U+0029 RIGHT PARENTHESIS */
        XK_asterisk					= 0x02a,  /* U+002A ASTERISK */
        XK_plus						= 0x02b,  /* U+002B PLUS SIGN */
        XK_comma					= 0x02c,  /* U+002C COMMA */
        XK_minus					= 0x02d,  /* U+002D HYPHEN-MINUS */
        XK_period					= 0x02e,  /* U+002E FULL STOP */
        XK_slash					= 0x02f,  /* U+002F SOLIDUS */
        XK_0						= 0x030,  /* U+0030 DIGIT ZERO */
        XK_1						= 0x031,  /* U+0031 DIGIT ONE */
        XK_2						= 0x032,  /* U+0032 DIGIT TWO */
        XK_3						= 0x033,  /* U+0033 DIGIT THREE */
        XK_4						= 0x034,  /* U+0034 DIGIT FOUR */
        XK_5						= 0x035,  /* U+0035 DIGIT FIVE */
        XK_6						= 0x036,  /* U+0036 DIGIT SIX */
        XK_7						= 0x037,  /* U+0037 DIGIT SEVEN */
        XK_8						= 0x038,  /* U+0038 DIGIT EIGHT */
        XK_9						= 0x039,  /* U+0039 DIGIT NINE */
        XK_colon					= 0x03a,  /* U+003A COLON */
        XK_semicolon				= 0x03b,  /* U+003B SEMICOLON */
        XK_less						= 0x03c,  /* U+003C LESS-THAN SIGN */
        XK_equal					= 0x03d,  /* U+003D EQUALS SIGN */
        XK_greater					= 0x03e,  /* U+003E GREATER-THAN SIGN */
        XK_question					= 0x03f,  /* U+003F QUESTION MARK */
        XK_at						= 0x040,  /* U+0040 COMMERCIAL AT */
        /// <summary>
        /// Upper and lower case are separate symbols 0x20 apart. For example, XK_A is 0x41 and XK_a
        /// is 0x61.
        /// </summary>
        XK_A						= 0x041,  /* U+0041 LATIN CAPITAL LETTER A */
        XK_B						= 0x042,  /* U+0042 LATIN CAPITAL LETTER B */
        XK_C						= 0x043,  /* U+0043 LATIN CAPITAL LETTER C */
        XK_D						= 0x044,  /* U+0044 LATIN CAPITAL LETTER D */
        XK_E						= 0x045,  /* U+0045 LATIN CAPITAL LETTER E */
        XK_F						= 0x046,  /* U+0046 LATIN CAPITAL LETTER F */
        XK_G						= 0x047,  /* U+0047 LATIN CAPITAL LETTER G */
        XK_H						= 0x048,  /* U+0048 LATIN CAPITAL LETTER H */
        XK_I						= 0x049,  /* U+0049 LATIN CAPITAL LETTER I */
        XK_J						= 0x04a,  /* U+004A LATIN CAPITAL LETTER J */
        XK_K						= 0x04b,  /* U+004B LATIN CAPITAL LETTER K */
        XK_L						= 0x04c,  /* U+004C LATIN CAPITAL LETTER L */
        XK_M						= 0x04d,  /* U+004D LATIN CAPITAL LETTER M */
        XK_N						= 0x04e,  /* U+004E LATIN CAPITAL LETTER N */
        XK_O						= 0x04f,  /* U+004F LATIN CAPITAL LETTER O */
        XK_P						= 0x050,  /* U+0050 LATIN CAPITAL LETTER P */
        XK_Q						= 0x051,  /* U+0051 LATIN CAPITAL LETTER Q */
        XK_R						= 0x052,  /* U+0052 LATIN CAPITAL LETTER R */
        XK_S						= 0x053,  /* U+0053 LATIN CAPITAL LETTER S */
        XK_T						= 0x054,  /* U+0054 LATIN CAPITAL LETTER T */
        XK_U						= 0x055,  /* U+0055 LATIN CAPITAL LETTER U */
        XK_V						= 0x056,  /* U+0056 LATIN CAPITAL LETTER V */
        XK_W						= 0x057,  /* U+0057 LATIN CAPITAL LETTER W */
        XK_X						= 0x058,  /* U+0058 LATIN CAPITAL LETTER X */
        XK_Y						= 0x059,  /* U+0059 LATIN CAPITAL LETTER Y */
        XK_Z						= 0x05a,  /* U+005A LATIN CAPITAL LETTER Z */
        XK_bracketleft				= 0x05b,  /* U+005B LEFT SQUARE BRACKET */
        XK_backslash				= 0x05c,  /* U+005C REVERSE SOLIDUS */
        XK_bracketright				= 0x05d,  /* U+005D RIGHT SQUARE BRACKET */
        XK_asciicircum				= 0x05e,  /* U+005E CIRCUMFLEX ACCENT */
        XK_underscore				= 0x05f,  /* U+005F LOW LINE */
        XK_grave					= 0x060,  /* U+0060 GRAVE ACCENT */
        /// <summary>
        /// Deprecated alias of XK_grave (0x60).
        /// </summary>
        XK_quoteleft				= 0x060,  /* deprecated */
        XK_a						= 0x061,  /* U+0061 LATIN SMALL LETTER A */
        XK_b						= 0x062,  /* U+0062 LATIN SMALL LETTER B */
        XK_c						= 0x063,  /* U+0063 LATIN SMALL LETTER C */
        XK_d						= 0x064,  /* U+0064 LATIN SMALL LETTER D */
        XK_e						= 0x065,  /* U+0065 LATIN SMALL LETTER E */
        XK_f						= 0x066,  /* U+0066 LATIN SMALL LETTER F */
        XK_g						= 0x067,  /* U+0067 LATIN SMALL LETTER G */
        XK_h						= 0x068,  /* U+0068 LATIN SMALL LETTER H */
        XK_i						= 0x069,  /* U+0069 LATIN SMALL LETTER I */
        XK_j						= 0x06a,  /* U+006A LATIN SMALL LETTER J */
        XK_k						= 0x06b,  /* U+006B LATIN SMALL LETTER K */
        XK_l						= 0x06c,  /* U+006C LATIN SMALL LETTER L */
        XK_m						= 0x06d,  /* U+006D LATIN SMALL LETTER M */
        XK_n						= 0x06e,  /* U+006E LATIN SMALL LETTER N */
        XK_o						= 0x06f,  /* U+006F LATIN SMALL LETTER O */
        XK_p						= 0x070,  /* U+0070 LATIN SMALL LETTER P */
        XK_q						= 0x071,  /* U+0071 LATIN SMALL LETTER Q */
        XK_r						= 0x072,  /* U+0072 LATIN SMALL LETTER R */
        XK_s						= 0x073,  /* U+0073 LATIN SMALL LETTER S */
        XK_t						= 0x074,  /* U+0074 LATIN SMALL LETTER T */
        XK_u						= 0x075,  /* U+0075 LATIN SMALL LETTER U */
        XK_v						= 0x076,  /* U+0076 LATIN SMALL LETTER V */
        XK_w						= 0x077,  /* U+0077 LATIN SMALL LETTER W */
        XK_x						= 0x078,  /* U+0078 LATIN SMALL LETTER X */
        XK_y						= 0x079,  /* U+0079 LATIN SMALL LETTER Y */
        XK_z						= 0x07a,  /* U+007A LATIN SMALL LETTER Z */
        XK_braceleft				= 0x07b,  /* U+007B LEFT CURLY BRACKET */
        XK_bar						= 0x07c,  /* U+007C VERTICAL LINE */
        XK_braceright				= 0x07d,  /* U+007D RIGHT CURLY BRACKET */
        XK_asciitilde				= 0x07e,  /* U+007E TILDE */

        /// <summary>
        /// Nothing is defined for 0x7F..0x9F, so casting those code points yields a value with no
        /// named member.
        /// </summary>
        XK_nobreakspace				= 0x0a0,  /* U+00A0 NO-BREAK SPACE */
        XK_exclamdown				= 0x0a1,  /* U+00A1 INVERTED EXCLAMATION MARK */
        XK_cent						= 0x0a2,  /* U+00A2 CENT SIGN */
        XK_sterling					= 0x0a3,  /* U+00A3 POUND SIGN */
        XK_currency					= 0x0a4,  /* U+00A4 CURRENCY SIGN */
        XK_yen						= 0x0a5,  /* U+00A5 YEN SIGN */
        XK_brokenbar				= 0x0a6,  /* U+00A6 BROKEN BAR */
        XK_section					= 0x0a7,  /* U+00A7 SECTION SIGN */
        XK_diaeresis				= 0x0a8,  /* U+00A8 DIAERESIS */
        XK_copyright				= 0x0a9,  /* U+00A9 COPYRIGHT SIGN */
        XK_ordfeminine				= 0x0aa,  /* U+00AA FEMININE ORDINAL INDICATOR */
        XK_guillemotleft			= 0x0ab,  /* U+00AB LEFT-POINTING DOUBLE ANGLE QUOTATION MARK */
        XK_notsign					= 0x0ac,  /* U+00AC NOT SIGN */
        XK_hyphen					= 0x0ad,  /* U+00AD SOFT HYPHEN */
        XK_registered				= 0x0ae,  /* U+00AE REGISTERED SIGN */
        XK_macron					= 0x0af,  /* U+00AF MACRON */
        XK_degree					= 0x0b0,  /* U+00B0 DEGREE SIGN */
        XK_plusminus				= 0x0b1,  /* U+00B1 PLUS-MINUS SIGN */
        XK_twosuperior				= 0x0b2,  /* U+00B2 SUPERSCRIPT TWO */
        XK_threesuperior			= 0x0b3,  /* U+00B3 SUPERSCRIPT THREE */
        XK_acute					= 0x0b4,  /* U+00B4 ACUTE ACCENT */
        XK_mu						= 0x0b5,  /* U+00B5 MICRO SIGN */
        XK_paragraph				= 0x0b6,  /* U+00B6 PILCROW SIGN */
        XK_periodcentered			= 0x0b7,  /* U+00B7 MIDDLE DOT */
        XK_cedilla					= 0x0b8,  /* U+00B8 CEDILLA */
        XK_onesuperior				= 0x0b9,  /* U+00B9 SUPERSCRIPT ONE */
        XK_masculine				= 0x0ba,  /* U+00BA MASCULINE ORDINAL INDICATOR */
        XK_guillemotright			= 0x0bb,  /* U+00BB RIGHT-POINTING DOUBLE ANGLE QUOTATION MARK */
        XK_onequarter				= 0x0bc,  /* U+00BC VULGAR FRACTION ONE QUARTER */
        XK_onehalf					= 0x0bd,  /* U+00BD VULGAR FRACTION ONE HALF */
        XK_threequarters			= 0x0be,  /* U+00BE VULGAR FRACTION THREE QUARTERS */
        XK_questiondown				= 0x0bf,  /* U+00BF INVERTED QUESTION MARK */
        XK_Agrave					= 0x0c0,  /* U+00C0 LATIN CAPITAL LETTER A WITH GRAVE */
        XK_Aacute					= 0x0c1,  /* U+00C1 LATIN CAPITAL LETTER A WITH ACUTE */
        XK_Acircumflex				= 0x0c2,  /* U+00C2 LATIN CAPITAL LETTER A WITH CIRCUMFLEX */
        XK_Atilde					= 0x0c3,  /* U+00C3 LATIN CAPITAL LETTER A WITH TILDE */
        XK_Adiaeresis				= 0x0c4,  /* U+00C4 LATIN CAPITAL LETTER A WITH DIAERESIS */
        XK_Aring					= 0x0c5,  /* U+00C5 LATIN CAPITAL LETTER A WITH RING ABOVE */
        XK_AE						= 0x0c6,  /* U+00C6 LATIN CAPITAL LETTER AE */
        XK_Ccedilla					= 0x0c7,  /* U+00C7 LATIN CAPITAL LETTER C WITH CEDILLA */
        XK_Egrave					= 0x0c8,  /* U+00C8 LATIN CAPITAL LETTER E WITH GRAVE */
        XK_Eacute					= 0x0c9,  /* U+00C9 LATIN CAPITAL LETTER E WITH ACUTE */
        XK_Ecircumflex				= 0x0ca,  /* U+00CA LATIN CAPITAL LETTER E WITH CIRCUMFLEX */
        XK_Ediaeresis				= 0x0cb,  /* U+00CB LATIN CAPITAL LETTER E WITH DIAERESIS */
        XK_Igrave					= 0x0cc,  /* U+00CC LATIN CAPITAL LETTER I WITH GRAVE */
        XK_Iacute					= 0x0cd,  /* U+00CD LATIN CAPITAL LETTER I WITH ACUTE */
        XK_Icircumflex				= 0x0ce,  /* U+00CE LATIN CAPITAL LETTER I WITH CIRCUMFLEX */
        XK_Idiaeresis				= 0x0cf,  /* U+00CF LATIN CAPITAL LETTER I WITH DIAERESIS */
        XK_ETH						= 0x0d0,  /* U+00D0 LATIN CAPITAL LETTER ETH */
        /// <summary>
        /// Deprecated alias of XK_ETH (0xD0).
        /// </summary>
        XK_Eth						= 0x0d0,  /* deprecated */
        XK_Ntilde					= 0x0d1,  /* U+00D1 LATIN CAPITAL LETTER N WITH TILDE */
        XK_Ograve					= 0x0d2,  /* U+00D2 LATIN CAPITAL LETTER O WITH GRAVE */
        XK_Oacute					= 0x0d3,  /* U+00D3 LATIN CAPITAL LETTER O WITH ACUTE */
        XK_Ocircumflex				= 0x0d4,  /* U+00D4 LATIN CAPITAL LETTER O WITH CIRCUMFLEX */
        XK_Otilde					= 0x0d5,  /* U+00D5 LATIN CAPITAL LETTER O WITH TILDE */
        XK_Odiaeresis				= 0x0d6,  /* U+00D6 LATIN CAPITAL LETTER O WITH DIAERESIS */
        XK_multiply					= 0x0d7,  /* U+00D7 MULTIPLICATION SIGN */
        XK_Oslash					= 0x0d8,  /* U+00D8 LATIN CAPITAL LETTER O WITH STROKE */
        /// <summary>
        /// Alias of XK_Oslash (0xD8).
        /// </summary>
        XK_Ooblique					= 0x0d8,  /* U+00D8 LATIN CAPITAL LETTER O WITH STROKE */
        XK_Ugrave					= 0x0d9,  /* U+00D9 LATIN CAPITAL LETTER U WITH GRAVE */
        XK_Uacute					= 0x0da,  /* U+00DA LATIN CAPITAL LETTER U WITH ACUTE */
        XK_Ucircumflex				= 0x0db,  /* U+00DB LATIN CAPITAL LETTER U WITH CIRCUMFLEX */
        XK_Udiaeresis				= 0x0dc,  /* U+00DC LATIN CAPITAL LETTER U WITH DIAERESIS */
        XK_Yacute					= 0x0dd,  /* U+00DD LATIN CAPITAL LETTER Y WITH ACUTE */
        XK_THORN					= 0x0de,  /* U+00DE LATIN CAPITAL LETTER THORN */
        /// <summary>
        /// Alias of XK_THORN (0xDE).
        /// </summary>
        XK_Thorn					= 0x0de,  /* U+00DE LATIN CAPITAL LETTER THORN */
        /// <summary>
        /// Although it sits among the capitals, sharp s is a lowercase letter and has no uppercase
        /// member in this enum.
        /// </summary>
        XK_ssharp					= 0x0df,  /* U+00DF LATIN SMALL LETTER SHARP S */
        XK_agrave					= 0x0e0,  /* U+00E0 LATIN SMALL LETTER A WITH GRAVE */
        XK_aacute					= 0x0e1,  /* U+00E1 LATIN SMALL LETTER A WITH ACUTE */
        XK_acircumflex				= 0x0e2,  /* U+00E2 LATIN SMALL LETTER A WITH CIRCUMFLEX */
        XK_atilde					= 0x0e3,  /* U+00E3 LATIN SMALL LETTER A WITH TILDE */
        XK_adiaeresis				= 0x0e4,  /* U+00E4 LATIN SMALL LETTER A WITH DIAERESIS */
        XK_aring					= 0x0e5,  /* U+00E5 LATIN SMALL LETTER A WITH RING ABOVE */
        XK_ae						= 0x0e6,  /* U+00E6 LATIN SMALL LETTER AE */
        XK_ccedilla					= 0x0e7,  /* U+00E7 LATIN SMALL LETTER C WITH CEDILLA */
        XK_egrave					= 0x0e8,  /* U+00E8 LATIN SMALL LETTER E WITH GRAVE */
        XK_eacute					= 0x0e9,  /* U+00E9 LATIN SMALL LETTER E WITH ACUTE */
        XK_ecircumflex				= 0x0ea,  /* U+00EA LATIN SMALL LETTER E WITH CIRCUMFLEX */
        XK_ediaeresis				= 0x0eb,  /* U+00EB LATIN SMALL LETTER E WITH DIAERESIS */
        XK_igrave					= 0x0ec,  /* U+00EC LATIN SMALL LETTER I WITH GRAVE */
        XK_iacute					= 0x0ed,  /* U+00ED LATIN SMALL LETTER I WITH ACUTE */
        XK_icircumflex				= 0x0ee,  /* U+00EE LATIN SMALL LETTER I WITH CIRCUMFLEX */
        XK_idiaeresis				= 0x0ef,  /* U+00EF LATIN SMALL LETTER I WITH DIAERESIS */
        XK_eth						= 0x0f0,  /* U+00F0 LATIN SMALL LETTER ETH */
        XK_ntilde					= 0x0f1,  /* U+00F1 LATIN SMALL LETTER N WITH TILDE */
        XK_ograve					= 0x0f2,  /* U+00F2 LATIN SMALL LETTER O WITH GRAVE */
        XK_oacute					= 0x0f3,  /* U+00F3 LATIN SMALL LETTER O WITH ACUTE */
        XK_ocircumflex				= 0x0f4,  /* U+00F4 LATIN SMALL LETTER O WITH CIRCUMFLEX */
        XK_otilde					= 0x0f5,  /* U+00F5 LATIN SMALL LETTER O WITH TILDE */
        XK_odiaeresis				= 0x0f6,  /* U+00F6 LATIN SMALL LETTER O WITH DIAERESIS */
        XK_division					= 0x0f7,  /* U+00F7 DIVISION SIGN */
        XK_oslash					= 0x0f8,  /* U+00F8 LATIN SMALL LETTER O WITH STROKE */
        /// <summary>
        /// Alias of XK_oslash (0xF8).
        /// </summary>
        XK_ooblique					= 0x0f8,  /* U+00F8 LATIN SMALL LETTER O WITH STROKE */
        XK_ugrave					= 0x0f9,  /* U+00F9 LATIN SMALL LETTER U WITH GRAVE */
        XK_uacute					= 0x0fa,  /* U+00FA LATIN SMALL LETTER U WITH ACUTE */
        XK_ucircumflex				= 0x0fb,  /* U+00FB LATIN SMALL LETTER U WITH CIRCUMFLEX */
        XK_udiaeresis				= 0x0fc,  /* U+00FC LATIN SMALL LETTER U WITH DIAERESIS */
        XK_yacute					= 0x0fd,  /* U+00FD LATIN SMALL LETTER Y WITH ACUTE */
        XK_thorn					= 0x0fe,  /* U+00FE LATIN SMALL LETTER THORN */
        /// <summary>
        /// XK_ydiaeresis at 0xFF is the highest Latin-1 member. Any character above U+00FF has no
        /// member here and cannot be cast directly.
        /// </summary>
        XK_ydiaeresis				= 0x0ff,  /* U+00FF LATIN SMALL LETTER Y WITH DIAERESIS */

        // Names the VNC console uses.
        Invalid = XK_VoidSymbol,
        LeftShift = XK_Shift_L,
        LeftControl = XK_Control_L,
        LeftAlt = XK_Alt_L,
        Delete = XK_Delete,
    }
}
