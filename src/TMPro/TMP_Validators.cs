/*
 * TextMesh Pro input validators. The digit validator appends only the characters 0 to 9 and moves
 * the caret one place. The phone validator also rejects non-digits, then builds a (123) 456-7890
 * mask. It walks i from 0 to the current text length. Only the case equal to that length appends
 * the new digit together with any separator due there. Every visited case rewrites pos, so the
 * caret ends where case number length puts it.
 */
using UnityEngine;

namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function for digits
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Digits are appended to the end of the text whatever pos is, and pos then moves one
            // past them.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            // A zero char tells the calling input field that the character was rejected.
            return (char)0;
        }
    }

    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            if (ch < '0' || ch > '9')
            {
                return (char)0;
            }

            int _length = text.Length;

            // Example: "(12" has length 3, so i runs from 0 to 3. Case 3 appends the digit and ")
            // ", giving "(123) " with pos 6. Further digits follow through cases 6, 7, 8 (which
            // adds "-"), 10, 11, 12 and 13, ending at "(123) 456-7890". A length above 13 matches
            // no case, so nothing is appended.
            for (int i = 0; i < _length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == _length) 
                        { 
                            text = "(" + ch; 
                        }
                        pos = 2; 
                        break;
                    case 1:
                        if (i == _length) {
                            text = text + ch;
                        }
                        pos = 2;
                        break;
                    case 2:
                        if (i == _length) {
                            text = text + ch;
                        }
                        pos = 3; 
                        break;
                    case 3:
                        if (i == _length)
                        {
                            text = text + ch + ") ";
                        }
                        pos = 6; 
                        break;
                    // Cases 4, 5 and 9 add a separator that is not there yet. For example, "(123"
                    // at length 4 becomes "(123) 4" with pos 7.
                    case 4:
                        if (i == _length) {
                            text = text + ") " + ch; 
                        }
                        pos = 7; 
                        break;
                    case 5:
                        if (i == _length) {
                            text = text + " " + ch;
                        }
                        pos = 7; 
                        break;
                    case 6:
                        if (i == _length) {
                            text = text + ch;
                        }
                        pos = 7; 
                        break;
                    case 7:
                        if (i == _length) {
                            text = text + ch;
                        }
                        pos = 8; 
                        break;
                    case 8:
                        if (i == _length)
                        {
                            text = text + ch + "-";
                        }
                        pos = 10; 
                        break;
                    case 9:
                        if (i == _length) {
                            text = text + "-" + ch;
                        }
                        pos = 11; 
                        break;
                    case 10:
                        if (i == _length) {
                            text = text + ch;
                        }
                        pos = 11;
                        break;
                    case 11:
                        if (i == _length) {
                            text = text + ch;
                        }
                        pos = 12; 
                        break;
                    case 12:
                        if (i == _length) {
                            text = text + ch;
                        }
                        pos = 13; 
                        break;
                    case 13:
                        if (i == _length) {
                            text = text + ch;
                        }
                        pos = 14; 
                        break;
                }
            }

            return ch;
        }
    }
}
