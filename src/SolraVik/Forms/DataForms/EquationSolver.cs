/*
 * Solves a linear equation in X written as a string, such as "2*X+4=10". Parser reads the text
 * from its last character toward its first: it evaluates the right side, steps over '=', then
 * evaluates the left side, and returns left minus right for a given X. SolveEquation takes that
 * difference at X = 0 and X = 1 and returns the root of the line through those two points.
 */
namespace SolraVik.Forms.DataForms
{
    public class EquationSolver
    {
        /// <summary>
        /// Evaluates by recursive descent while scanning right to left. ParseE handles sums and
        /// differences and ParseT handles runs of products and quotients. Each first reads one
        /// operand, which is a number, X or a parenthesised group.
        /// </summary>
        public class Parser
        {
            /// <summary>
            /// Index of the next character to read. It only moves leftwards and reaches -1 once the
            /// start of the text has been passed.
            /// </summary>
            private int pointer;
            private string expression;
            private decimal xVal;

            public Parser(string expression)
            {
                this.expression = expression;
            }

            /// <summary>
            /// For "2*X+4=10" with x = 0, the right side gives 10 and the left side gives 2*0+4 =
            /// 4, so the result is 4 - 10 = -6.
            /// </summary>
            public decimal Evaluate(decimal x)
            {
                xVal = x;
                pointer = expression.Length - 1;
                decimal y = ParseE();
                // Parsing the right side stops on '=' without consuming it, so this step skips it.
                pointer--;
                decimal z = ParseE();

                return z - y;
            }

            private decimal ParseE()
            {
                string digits = "";
                decimal answer;
                char token;

                if ((token = expression[pointer--]) == ')')
                {
                    answer = ParseE();
                    // Skips the '(' that the inner ParseE stopped on.
                    pointer--;
                }
                else if (token == 'X')
                    answer = xVal;
                else
                {
                    // A one-digit number is taken from its character code. Longer numbers are
                    // rebuilt leftwards and parsed as decimal, with a decimal point in any culture.
                    answer = token - '0';
                    digits = token + digits;
                    while (pointer >= 0 && ((token = expression[pointer]) >= '0' && token <= '9' || token == '.'))
                    {
                        if (token == '.')
                        {
                            digits = "." + digits;
                        }
                        else
                        {
                            digits = token + digits;
                        }
                        pointer--;
                        answer = decimal.Parse(digits, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                if (pointer < 0) return answer;

                token = expression[pointer];

                // Only one operator is handled here. ParseT takes any further '*' or '/' to its
                // left, so "8/4/2" becomes (8/4)/2 = 1.
                if (token == '*')
                    answer = ParseT() * answer;
                else if (token == '/')
                    answer = ParseT() / answer;

                if (pointer < 0) return answer;

                token = expression[pointer];
                // Everything left of the '+' or '-' is parsed as its own sum, which keeps these
                // operators left-associative: "8-3-2" gives (8-3)-2 = 3.
                if (token == '+')
                {
                    pointer--;
                    return ParseE() + answer;
                }
                else if (token == '-')
                {
                    pointer--;
                    return ParseE() - answer;
                }
                else
                    return answer;
            }

            /// <summary>
            /// Reads the operand left of a '*' or '/' and folds in further products to its left. It
            /// returns at any '+', '-', '=' or '(' for ParseE to handle.
            /// </summary>
            private decimal ParseT()
            {
                // Skips the '*' or '/' that the caller found.
                pointer--;
                string digits = "";

                decimal answer;
                char token;

                if ((token = expression[pointer--]) == ')')
                {
                    answer = ParseE();
                    pointer--;
                }
                else if (token == 'X')
                    answer = xVal;
                else
                {
                    answer = token - '0';
                    digits = token + digits;
                    while (pointer >= 0 && ((token = expression[pointer]) >= '0' && token <= '9' || token == '.'))
                    {
                        if (token == '.')
                        {
                            digits = "." + digits;
                        }
                        else
                        {
                            digits = token + digits;
                        }
                        pointer--;
                        answer = decimal.Parse(digits, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                if (pointer < 0) return answer;

                token = expression[pointer];

                if (token == '*')
                {
                    return ParseT() * answer;
                }
                else if (token == '/')
                {
                    return ParseT() / answer;
                }
                else
                    return answer;
            }
        }

        public EquationSolver()
        {
        }
        
        public static decimal SolveEquation(string MyEquation)
        {
            Parser p = new Parser(MyEquation);
            // Evaluate resets the index and the X value, so one Parser can serve both points.
            decimal differenceAtZero = p.Evaluate(0);
            decimal differenceAtOne = p.Evaluate(1);

            // The difference is linear, f(X) = f(0) + (f(1) - f(0))X, so its root is
            // f(0) / (f(0) - f(1)). For "2*X+4=10", f(0) = -6 and f(1) = -4, so X = 3. If X has
            // no effect, f(0) equals f(1) and this throws DivideByZeroException.
            return differenceAtZero /(differenceAtZero - differenceAtOne);
        }
    }
}
