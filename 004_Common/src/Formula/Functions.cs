/*
 * Implements the custom functions that NCalc formulas can call and the lookup that dispatches to
 * them. Enumerate finds every public static method carrying FunctionNameAttribute and builds a
 * FunctionInfo from its attributes. AllFunctions caches that list on first use, and
 * EvaluateFunction matches a called name against it and invokes the method by reflection. Most
 * functions evaluate their arguments, check count and type, store the answer in args.Result and
 * fail mostly through ArgumentException. The weight, variable, field and code-table functions read
 * from static resolvers, which the host must install with the Set methods before such formulas are
 * evaluated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Reflection;

namespace Common.Formula
{
	public static class Functions
	{
		/// <summary>
		/// Each resolver is shared by every formula evaluation in the process and stays null until
		/// its Set method is called; a function that reaches a null resolver throws
		/// NullReferenceException.
		/// </summary>
		private static IVariableResolver mS_variableResolver;
		private static IWeightResolver mS_weightResolver;
		private static IFieldResolver mS_fieldResolver;
		private static ICRPTResolver mS_crptResolver;
		private static List<FunctionInfo> mS_functions;

		/// <summary>
		/// Each setter replaces its resolver for all later evaluations, and the setters can be
		/// called in any order.
		/// </summary>
		public static void SetVariableResolver(IVariableResolver variableResolver) => mS_variableResolver = variableResolver;

		public static void SetWeightResolver(IWeightResolver weightResolver) => mS_weightResolver = weightResolver;

		public static void SetFieldResolver(IFieldResolver fieldResolver) => mS_fieldResolver = fieldResolver;

		public static void SetCRPTResolver(ICRPTResolver crptResolver) => mS_crptResolver = crptResolver;

		/// <summary>
		/// Built lazily on first access and then reused; ToList forces the lazy Enumerate, so the
		/// reflection scan runs once.
		/// </summary>
		public static List<FunctionInfo> AllFunctions => mS_functions ?? (mS_functions = Enumerate().ToList());

		/// <summary>
		/// Called for each function name NCalc meets while evaluating. The match is exact and
		/// case-sensitive, so 'char' does not reach CHAR.
		/// </summary>
		public static void EvaluateFunction(string name, NCalc.FunctionArgs args)
		{
			var funcInfo = AllFunctions.FirstOrDefault(f => f.Name == name);
			// An unknown name returns without setting args.Result.
			if (funcInfo == null)
				return;
			try
			{
				// Every function here takes only the FunctionArgs, so a one-element array fits its
				// signature; the target is null because the methods are static.
				funcInfo.Method.Invoke(null, new object[] { args });
			}
			catch (TargetInvocationException ex)
			{
				// Reflection wraps whatever the function throws; rethrowing the inner exception
				// lets callers see the function's own exception and message.
				throw ex.InnerException;
			}
		}

		/// <summary>
		/// Scans this class's public static methods and turns only those with FunctionNameAttribute
		/// into entries, so the Set methods and helpers are skipped. It yields one entry per
		/// matching method, lazily.
		/// </summary>
		public static IEnumerable<FunctionInfo> Enumerate()
		{
			var functinNameAttribute = typeof(FunctionNameAttribute);
			var functionDescriptionAttribute = typeof(FunctionDescriptionAttribute);
			var functionExampleAttribute = typeof(FunctionExampleAttribute);
			var functionParametersCountAtribute = typeof(FunctionParametersCountAttrbute);
			var methods = typeof(Functions).GetMethods(BindingFlags.Static | BindingFlags.Public);
			foreach (var method in methods)
			{
				var functionNameAttributes = method.GetCustomAttributes(functinNameAttribute, false);
				var functionDescriptionAttributes = method.GetCustomAttributes(functionDescriptionAttribute, false);
				var functionExampleAttributes = method.GetCustomAttributes(functionExampleAttribute, false);
				var functionParametersCountAttributes = method.GetCustomAttributes(functionParametersCountAtribute, false);
				if (functionNameAttributes.Length != 0)
				{
					var fi = new FunctionInfo();
					// Only the first description and the first count attribute are read. A method
					// without a count attribute, such as WEIGHT or STRTODATETIME, keeps
					// FunctionInfo's default ParametersCount.
					if (functionDescriptionAttributes.Length != 0)
						fi.Description = ((FunctionDescriptionAttribute)functionDescriptionAttributes[0]).Description;
					if (functionParametersCountAttributes.Length != 0)
						fi.ParametersCount = ((FunctionParametersCountAttrbute)functionParametersCountAttributes[0]).Count;
					// Every example attribute is kept; with none, the array is empty.
					fi.Examples = functionExampleAttributes.Select(attr => (FunctionExampleAttribute)attr).Select(x => x.Example).ToArray();
					fi.Name = ((FunctionNameAttribute)functionNameAttributes[0]).Name;
					// The MethodInfo is stored so EvaluateFunction can invoke the function without
					// another reflection lookup.
					fi.Method = method;
					yield return fi;
				}
			}
		}

		/// <summary>
		/// Both helpers always throw. The compiler cannot tell this, so callers that still need a
		/// variable definitely assigned follow the call with return.
		/// </summary>
		private static void ThrowArgumentsCount(string functionName)
		{
			throw new ArgumentException(functionName + "\r\nНедостаточное кол-во параметров");
		}

		/// <summary>
		/// The message joins the function name, the 1-based parameter index and the expected value
		/// with line breaks.
		/// </summary>
		private static void ThrowArgumentsType(string functionName, int parameterIndex, string expected)
		{
			throw new ArgumentException($"{functionName}\r\nНеверный тип данных параметр #{parameterIndex}\r\nОжидается {expected}");
		}

		#region Функции
		#region Строковые

		#region Char
		[FunctionName("CHAR")]
		[FunctionDescription("Возвращет символ из таблицы символов по указанному номеру")]
		[FunctionExample("CHAR(ЦЕЛОЕ)")]
		[FunctionParametersCountAttrbute(1)]
		// Функция принимает 1 параметр: целое число. Это номер из таблицы символов. Возвращаемый функцией символ будет записан в ответ формулы
		public static void Char(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров
			var p = args.EvaluateParameters();
			// Так как ожидаем 1 параметр то кол-во параметров должно быть 1, иначе бросаем иключение
			if (p.Length != 1)
				ThrowArgumentsCount("CHAR");
			// Далее проверяем что первый параметр является целым числом
			if (!(p[0] is int))
				ThrowArgumentsType("CHAR", 1, "Целое от 0 до 255");
			// Полагаясь на то, что p[0] является координатой символа в таблице символов, мы проверяем, чтобы эта координата была корректна, т.е. 0<=p[0]<=255
			int code = (int)p[0];
			// Both bounds are inclusive, so 0 and 255 pass. Convert.ToChar then returns the UTF-16
			// character with that code; for example, 65 gives 'A'. A long or decimal argument
			// fails the int check above.
			if (code < 0 || code > 255)
				ThrowArgumentsType("CHAR", 1, "Целое от 0 до 255");
			// После проверок мы возвращаем символ из таблицы символов
			args.Result = Convert.ToChar(code);
		}
		#endregion

		#region CheckDigitForWeight
		/// <summary>
		/// Requires a five-character string and maps each character to a derived digit by the
		/// position rules below. It then returns the original character at the first position whose
		/// derived digit equals the gap from the sum of derived digits up to the next multiple of
		/// ten.
		/// </summary>
		[FunctionName("CHECKDIGITFORWEIGHT")]
		[FunctionDescription("Вычисляет контрольную (7ю) цифру для веса (5 знаков)")]
		[FunctionExample("CHECKDIGITFORWEIGHT(СТРОКА)")]
		[FunctionParametersCountAttrbute(1)]
		public static void CheckDigitForWeight(NCalc.FunctionArgs args)
		{
			var p = args.EvaluateParameters();
			if (p.Length != 1)
				ThrowArgumentsCount("CHECKDIGITFORWEIGHT");
			if (!(p[0] is string))
				ThrowArgumentsType("CHECKDIGITFORWEIGHT", 1, "Строка");
			var barcode = (string)p[0];
			// The length check sits outside the try, so a wrong length reports its own message
			// rather than a parse error.
			if (barcode.Length != 5)
				ThrowArgumentsType("CHECKDIGITFORWEIGHT", 1, "Длина должна быть 5 символов");
			// Any failure inside, such as int.Parse on a non-digit or an index of -1 further down,
			// is rethrown as a type error carrying the exception's message.
			try
			{
				var ns = new int[5];
				// Positions one and four are multiplied by 5, and a two-digit product is replaced
				// by the sum of its digits; for example, 9*5=45 gives 4+5=9.
				int n = int.Parse(barcode[0].ToString()) * 5;
				if (n.ToString().Length == 1)
					ns[0] = n;
				else
					ns[0] = int.Parse(n.ToString()[0].ToString()) + int.Parse(n.ToString()[1].ToString());

				// Positions two and five are multiplied by 2. A two-digit product has its first
				// digit subtracted and then keeps its last digit: 9*2=18 becomes 17 and then 7,
				// while 5*2=10 becomes 9.
				n = int.Parse(barcode[1].ToString()) * 2;
				if (n.ToString().Length == 1)
					ns[1] = n;
				else
				{
					n -= int.Parse(n.ToString()[0].ToString());
					if (n.ToString().Length == 1)
						ns[1] = n;
					else
						ns[1] = int.Parse(n.ToString()[1].ToString());
				}

				// Position three is multiplied by 5 but reduced like the doubled positions: 3*5=15
				// becomes 14 and then 4, and 9*5=45 becomes 41 and then 1.
				n = int.Parse(barcode[2].ToString()) * 5;
				if (n.ToString().Length == 1)
					ns[2] = n;
				else
				{
					n -= int.Parse(n.ToString()[0].ToString());
					if (n.ToString().Length == 1)
						ns[2] = n;
					else
						ns[2] = int.Parse(n.ToString()[1].ToString());
				}

				n = int.Parse(barcode[3].ToString()) * 5;
				if (n.ToString().Length == 1)
					ns[3] = n;
				else
					ns[3] = int.Parse(n.ToString()[0].ToString()) + int.Parse(n.ToString()[1].ToString());

				n = int.Parse(barcode[4].ToString()) * 2;
				if (n.ToString().Length == 1)
					ns[4] = n;
				else
				{
					n -= int.Parse(n.ToString()[0].ToString());
					if (n.ToString().Length == 1)
						ns[4] = n;
					else
						ns[4] = int.Parse(n.ToString()[1].ToString());
				}

				// Example: '10000' gives derived digits 5,0,0,0,0 and a sum of 5. The next
				// multiple of ten is 10, so the gap is 5. The gap is found at position 0, and the
				// result is the original character there, 1.
				var sum = ns.Sum();
				var result = sum;
				while (result % 10 != 0)
					result++;
				// When the sum already ends in 0 the loop does not run and the gap is 0.
				n = result - sum;
				// If no derived digit equals the gap, IndexOf returns -1 and barcode[-1] throws,
				// which the catch reports. For example, '12345' gives 5,4,4,2,9, a sum of 24 and a
				// gap of 6, which is not found.
				int index = ns.ToList().IndexOf(n);
				args.Result = int.Parse(barcode[index].ToString());
			}
			catch (Exception ex)
			{
				ThrowArgumentsType("CHECKDIGITFORWEIGHT", 1, ex.Message);
			}
		}
		#endregion

		#region StrToDateTime
		/// <summary>
		/// Takes exactly one string; any parse failure is reported as a type error rather than the
		/// parser's own exception.
		/// </summary>
		[FunctionName("STRTODATETIME")]
		[FunctionDescription("Преобразует строковое представление даты в дату")]
		[FunctionExample("STRTODATETIME(СТРОКОВОЕ_ПРЕДСТАВЛЕНИЕ_ДАТЫ)")]
		public static void StrToDateTime(NCalc.FunctionArgs args)
		{
			var p = args.EvaluateParameters();
			if (p.Length != 1)
				ThrowArgumentsCount("STRTODATETIME");
			if (p[0] is string)
			{
				try
				{
					// The fixed ru-RU date format means numeric dates are read day first, whatever
					// the machine's current culture.
					args.Result = DateTime.Parse((string)p[0], CultureInfo.GetCultureInfo("ru-RU").DateTimeFormat, DateTimeStyles.None);
				}
				catch (Exception)
				{
					ThrowArgumentsType("STRTODATETIME", 1, "Строковое представление даты");
				}
			}
			else
				ThrowArgumentsType("STRTODATETIME", 1, "Строка");
		}
		#endregion

		#region EAN13CheckSum
		/// <summary>
		/// Computes the EAN-13 check digit from the first 12 digits. Digits at even indexes count
		/// once and digits at odd indexes count three times, and the result is the gap from the sum
		/// up to the next multiple of ten.
		/// </summary>
		[FunctionName("EAN13CHECKSUM")]
		[FunctionDescription("Вычисляет контрольную сумму для штрих-кода EAN13")]
		[FunctionExample("EAN13CHECKSUM(СТРОКА)")]
		[FunctionParametersCountAttrbute(1)]
		public static void EAN13CheckSum(NCalc.FunctionArgs args)
		{
			var p = args.EvaluateParameters();
			if (p.Length != 1)
				ThrowArgumentsCount("EAN13CHECKSUM");
			if (p[0] is string)
			{
				var barcode = (string)p[0];
				// The length check is outside the try, so it keeps its own message; non-digit
				// characters fail in int.Parse below and are reported through the catch.
				if (barcode.Length != 12)
					ThrowArgumentsType("EAN13CHECKSUM", 1, "Длина должна быть 12 символов");
				try
				{
					// Example: '400638133393' weighs to 4+0+0+18+3+24+1+9+3+9+9+9 = 89. The next
					// multiple of ten is 90, so the result is 1.
					var sum = new[] {
						int.Parse(barcode[0].ToString()),
						int.Parse(barcode[1].ToString()) * 3,
						int.Parse(barcode[2].ToString()),
						int.Parse(barcode[3].ToString()) * 3,
						int.Parse(barcode[4].ToString()),
						int.Parse(barcode[5].ToString()) * 3,
						int.Parse(barcode[6].ToString()),
						int.Parse(barcode[7].ToString()) * 3,
						int.Parse(barcode[8].ToString()),
						int.Parse(barcode[9].ToString()) * 3,
						int.Parse(barcode[10].ToString()),
						int.Parse(barcode[11].ToString()) * 3,
					}.Sum();
					var result = sum;
					while (result % 10 != 0)
						result++;
					// The result is an int from 0 to 9, and it is 0 when the sum already ends in
					// 0.
					args.Result = (result - sum);
				}
				catch (Exception ex)
				{
					ThrowArgumentsType("EAN13CHECKSUM", 1, ex.Message);
				}
			}
			else
				ThrowArgumentsType("EAN13CHECKSUM", 1, "Строка");
		}

		#endregion

		#region WeekOfYear
		/// <summary>
		/// Takes only a DateTime, unlike DAYOFYEAR, which also parses strings. Weeks start on
		/// Monday, and week 1 is the first week with at least four days in the new year, so
		/// early-January days can fall in week 52 or 53.
		/// </summary>
		[FunctionName("WEEKOFYEAR")]
		[FunctionDescription("Представляет дату как номер недели в году")]
		[FunctionExample("WEEKOFYEAR(NOW())")]
		[FunctionParametersCountAttrbute(1)]
		public static void WeekOffYear(NCalc.FunctionArgs args)
		{
			var p = args.EvaluateParameters();
			if (p.Length != 1)
				ThrowArgumentsCount("WEEKOFYEAR");
			if (p[0] is DateTime)
			{
				var dt = (DateTime)p[0];
				var currentCulture = CultureInfo.CurrentCulture;
				args.Result = currentCulture.Calendar.GetWeekOfYear(dt, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
			}
			else
				ThrowArgumentsType("WEEKOFYEAR", 1, "Дата");
		}
		#endregion

		#region DayOfYear
		[FunctionName("DAYOFYEAR")]
		[FunctionDescription("Представляет дату как номер дня в году")]
		[FunctionExample("DAYOFYEAR(NOW())")]
		[FunctionParametersCountAttrbute(1)]
		public static void DayOfYear(NCalc.FunctionArgs args)
		{
			var p = args.EvaluateParameters();
			if (p.Length != 1)
				ThrowArgumentsCount("DAYOFYEAR");
			if (p[0] is DateTime)
				args.Result = ((DateTime)p[0]).DayOfYear;
			else if (p[0] is string)
			{
				var dt = new DateTime();
				// Strings are parsed with the current culture, unlike STRTODATETIME, which fixes
				// ru-RU, so the same text can give different days under different settings. The
				// result ranges from 1 to 366.
				if (!DateTime.TryParse((string)p[0], out dt))
					ThrowArgumentsType("DAYOFYEAR", 1, "Дата/Строка");
				args.Result = dt.DayOfYear;
			}
			else
				ThrowArgumentsType("DAYOFYEAR", 1, "Дата/Строка");
		}
		#endregion

		#region Format
		[FunctionName("FORMAT")]
		[FunctionDescription("Отформатировать выводимое значение")]
		[FunctionExample("FORMAT(NOW(), 'ddMMyy') или FORMAT(WEIGHT(), 'N3')")]
		[FunctionParametersCountAttrbute(2)]
		// Функция принимает 2 параметра: значение и строку форматирования. Совместимо с датами и числами
		public static void Format(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров
			var p = args.EvaluateParameters();
			// Если их кол-во меньще 2 то бросаем исключение
			if (p.Length < 2)
				ThrowArgumentsCount("FORMAT");
			// Проверяем тип второго параметра. Это должна быть строка, иначе бросаем исключение
			if (!(p[1] is string))
				ThrowArgumentsType("FORMAT", 2, "Строка");
			// Arguments after the second are KEY=VALUE options; all of them are type-checked
			// before any is applied.
			for (int i = 2; i < p.Length; i++)
			{
				if (!(p[i] is string))
					ThrowArgumentsType("FORMAT", i + 1, "Строка");
			}

			var val = p[0];
			var type = val.GetType();
			var format = (string)p[1];
			// A new NumberFormatInfo starts with culture-independent defaults, a period decimal
			// separator and a comma group separator, so numeric output ignores the machine culture
			// unless an option overrides it.
			var nfi = new System.Globalization.NumberFormatInfo();
			for (int i = 2; i < p.Length; i++)
			{
				// NDS sets the decimal separator and NGS the group separator. Entries with any
				// other key, no '=' or more than one '=' are ignored. Example: FORMAT(1234.5,
				// 'N2', 'NDS=,', 'NGS= ') gives '1 234,50'.
				var s = (p[i] as string).Split('=');
				if (s.Length == 2)
				{
					if (s[0] == "NDS")
						nfi.NumberDecimalSeparator = s[1];
					else if (s[0] == "NGS")
						nfi.NumberGroupSeparator = s[1];
				}
			}

			// The exact runtime type selects the branch, so float, long or any other type falls
			// through to the type error. For a date, the NumberFormatInfo supplies no date
			// settings, so the separator options have no effect there.
			if (type == typeof(DateTime))
				args.Result = ((DateTime)p[0]).ToString(format, nfi);
			else if (type == typeof(double))
				args.Result = ((double)p[0]).ToString(format, nfi);
			else if (type == typeof(decimal))
				args.Result = ((decimal)p[0]).ToString(format, nfi);
			else if (type == typeof(int))
				args.Result = ((int)p[0]).ToString(format, nfi);
			else
				ThrowArgumentsType("FORMAT", 1, "Дата, Число");
		}
		#endregion

		/// <summary>
		/// Widens the five supported numeric types to decimal so the comparison, truncation and
		/// code-table functions work on one type. Any other non-null type, including a string of
		/// digits, throws InvalidCastException, which most callers turn into a type error.
		/// </summary>
		private static decimal GetNumeric(object obj)
		{
			var type = obj.GetType();
			if (type == typeof(double))
				return (decimal)(double)obj;
			else if (type == typeof(float))
				return (decimal)(float)obj;
			else if (type == typeof(decimal))
				return (decimal)obj;
			else if (type == typeof(int))
				return (decimal)(int)obj;
			else if (type == typeof(long))
				return (decimal)(long)obj;
			throw new InvalidCastException();
		}

		#region EQU
		[FunctionName("EQU")]
		[FunctionDescription("Результат операции сравнения. Равенство.")]
		[FunctionExample("EQU(1,3)")]
		[FunctionParametersCountAttrbute(2)]
		public static void EQU(NCalc.FunctionArgs args)
		{
			var p = args.EvaluateParameters();
			if (p.Length != 2)
				ThrowArgumentsCount("EQU");
			// Both sides are widened to decimal first, so EQU(1, 1.0) is true even when one side
			// arrives as int and the other as double.
			decimal a;
			try
			{
				a = GetNumeric(p[0]);
			}
			catch (InvalidCastException)
			{
				ThrowArgumentsType("EQU", 1, "Число");
				return;
			}
			decimal b;
			try
			{
				b = GetNumeric(p[1]);

			}
			catch (InvalidCastException)
			{
				ThrowArgumentsType("EQU", 2, "Число");
				return;
			}
			// Equals boxes both decimals and compares their values, so scale does not matter: 1.0
			// and 1.00 are equal.
			args.Result = Equals(a, b);
		}
		#endregion

		#region MORE
		[FunctionName("MORE")]
		[FunctionDescription("Результат операции сравнения. Больше.")]
		[FunctionExample("MORE(1,3)")]
		[FunctionParametersCountAttrbute(2)]
		public static void MORE(NCalc.FunctionArgs args)
		{
			var p = args.EvaluateParameters();
			if (p.Length != 2)
				ThrowArgumentsCount("MORE");
			decimal a;
			try
			{
				a = GetNumeric(p[0]);
			}
			catch (InvalidCastException)
			{
				ThrowArgumentsType("MORE", 1, "Число");
				return;
			}

			decimal b;
			try
			{
				b = GetNumeric(p[1]);
			}
			catch (InvalidCastException)
			{
				ThrowArgumentsType("MORE", 2, "Число");
				return;
			}
			// The bool result is meant for IF and NOT: MORE(3,1) is true and MORE(1,1) is false.
			args.Result = (a > b);
		}
		#endregion

		#region LESS
		[FunctionName("LESS")]
		[FunctionDescription("Результат операции сравнения. Меньше.")]
		[FunctionExample("LESS(1,3)")]
		[FunctionParametersCountAttrbute(2)]
		public static void LESS(NCalc.FunctionArgs args)
		{
			var p = args.EvaluateParameters();
			if (p.Length != 2)
				ThrowArgumentsCount("LESS");
			decimal a;
			try
			{
				a = GetNumeric(p[0]);
			}
			catch (InvalidCastException)
			{
				ThrowArgumentsType("LESS", 1, "Число");
				return;
			}

			decimal b;
			try
			{
				b = GetNumeric(p[1]);
			}
			catch (InvalidCastException)
			{
				ThrowArgumentsType("LESS", 2, "Число");
				return;
			}

			// The comparison is strict, so LESS(1,1) is false.
			args.Result = a < b;
		}
		#endregion

		#region NOT
		[FunctionName("NOT")]
		[FunctionDescription("Инверсия операции сравнения")]
		[FunctionExample("NOT(EQU(1,3))")]
		[FunctionParametersCountAttrbute(1)]
		public static void NOT(NCalc.FunctionArgs args)
		{
			var p = args.EvaluateParameters();
			if (p.Length != 1)
				ThrowArgumentsCount("NOT");
			// Only a real bool is accepted; 0 or 1 are rejected instead of being read as false or
			// true.
			if (p[0] is bool)
				args.Result = !(bool)p[0];
			else
				ThrowArgumentsType("NOT", 1, "Результат операции сравнения");
		}
		#endregion

		#region IF
		/// <summary>
		/// EvaluateParameters has already evaluated all three arguments before the condition is
		/// tested. Both branch values are therefore computed, and an error in either branch throws
		/// even when that branch is not chosen. The chosen value is returned unchanged, keeping its
		/// type.
		/// </summary>
		[FunctionName("IF")]
		[FunctionDescription("Условие \"Если\"")]
		[FunctionExample("IF(MORE(WEIGHT(),3), 'БРАК', 'НОРМА')")]
		[FunctionParametersCountAttrbute(3)]
		// Функция принимает 3 параметра: логический результат и два значения которые могут быть возвращены, это как тернарное условие. Возвращаемая переменная присвоится в вычисленную формулу
		public static void IF(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров
			var p = args.EvaluateParameters();
			// Так как ожидаем 3 параметра то кол-во параметров должно быть 3, иначе бросаем иключение
			if (p.Length != 3)
				ThrowArgumentsCount("IF");
			// Далее проверяем что первый параметр является логическим значением
			if (p[0] is bool)
			{
				// Если это логическое значение то записываем либо второй либо третий параметр в результат
				args.Result = ((bool)p[0]) ? p[1] : p[2];
			}
			else
				ThrowArgumentsType("IF", 1, "Результат операции сравнения");
		}
		#endregion

		#region NOW
		[FunctionName("NOW")]
		[FunctionDescription("Текущая дата")]
		[FunctionExample("NOW()")]
		[FunctionParametersCountAttrbute(0)]
		public static void Now(NCalc.FunctionArgs args)
		{
			// Local machine time is read anew on each call, and no arguments are evaluated.
			args.Result = DateTime.Now;
		}
		#endregion

		#region ADDHOURS
		[FunctionName("ADDHOURS")]
		[FunctionDescription("Добавить часы к дате")]
		[FunctionExample("ADDHOURS(NOW(), 1)")]
		[FunctionParametersCountAttrbute(2)]
		// Функция принимает 2 параметра: ДатаВремя и Целое
		public static void AddHours(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров
			var p = args.EvaluateParameters();
			// Так как ожидаем 2 параметра то кол-во параметров должно быть 2, иначе бросаем иключение
			if (p.Length != 2)
				ThrowArgumentsCount("ADDHOURS");
			// Далее проверяем что первый параметр является датой
			if (!(p[0] is DateTime))
				ThrowArgumentsType("ADDHOURS", 1, "ДатаВремя");
			// The amount is cast to int, which truncates toward zero: 1.9 adds one hour and -1.9
			// subtracts one. A float or long amount is rejected.
			int z = 0;
			if (p[1] is decimal)
				z = (int)(decimal)p[1];
			else if (p[1] is double)
				z = (int)(double)p[1];
			else if (p[1] is int)
				z = (int)p[1];
			else
				ThrowArgumentsType("ADDHOURS", 2, "Число");
			// Вычисляем дату.
			args.Result = ((DateTime)p[0]).AddHours(z);
		}
		#endregion

		#region ADDDAY
		[FunctionName("ADDDAY")]
		[FunctionDescription("Добавить дни к дате")]
		[FunctionExample("ADDDAY(NOW(),1)")]
		[FunctionParametersCountAttrbute(2)]
		// Функция принимает 2 параметра: ДатаВремя и Целое
		public static void AddDay(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров
			var p = args.EvaluateParameters();
			// Так как ожидаем 2 параметра то кол-во параметров должно быть 2, иначе бросаем иключение
			if (p.Length != 2)
				ThrowArgumentsCount("ADDDAY");
			// Далее проверяем что первый параметр является датой
			if (!(p[0] is DateTime))
				ThrowArgumentsType("ADDDAY", 1, "ДатаВремя");
			// As in ADDHOURS, fractions are dropped, so ADDDAY(d, 0.5) returns d unchanged.
			int z = 0;
			if (p[1] is decimal)
				z = (int)(decimal)p[1];
			else if (p[1] is double)
				z = (int)(double)p[1];
			else if (p[1] is int)
				z = (int)p[1];
			else
				ThrowArgumentsType("ADDDAY", 2, "Число");
			// Вычисляем дату.
			args.Result = ((DateTime)p[0]).AddDays(z);
		}
		#endregion

		#region ADDMONTH
		[FunctionName("ADDMONTH")]
		[FunctionDescription("Добавить месяцы к дате")]
		[FunctionExample("ADDMONTH(NOW(),1)")]
		[FunctionParametersCountAttrbute(2)]
		// Функция принимает 2 параметра: ДатаВремя и Целое
		public static void AddMonth(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров
			var p = args.EvaluateParameters();
			// Так как ожидаем 2 параметра то кол-во параметров должно быть 2, иначе бросаем иключение
			if (p.Length != 2)
				ThrowArgumentsCount("ADDMONTH");
			// Далее проверяем что первый параметр является датой
			if (!(p[0] is DateTime))
				ThrowArgumentsType("ADDMONTH", 1, "ДатаВремя");
			// AddMonths clamps to the last valid day, so adding one month to the 31st lands on the
			// last day of a shorter month.
			int z = 0;
			if (p[1] is decimal)
				z = (int)(decimal)p[1];
			else if (p[1] is double)
				z = (int)(double)p[1];
			else if (p[1] is int)
				z = (int)p[1];
			else
				ThrowArgumentsType("ADDMONTH", 2, "Число");
			// Вычисляем дату.
			args.Result = ((DateTime)p[0]).AddMonths(z);
		}
		#endregion

		#region ADDYEAR
		[FunctionName("ADDYEAR")]
		[FunctionDescription("Добавить года к дате")]
		[FunctionExample("ADDYEAR(NOW(),1)")]
		[FunctionParametersCountAttrbute(2)]
		// Функция принимает 2 параметра: ДатаВремя и Целое
		public static void AddYear(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров
			var p = args.EvaluateParameters();
			// Так как ожидаем 2 параметра то кол-во параметров должно быть 2, иначе бросаем иключение
			if (p.Length != 2)
				ThrowArgumentsCount("ADDYEAR");
			// Далее проверяем что первый параметр является датой
			if (!(p[0] is DateTime))
				ThrowArgumentsType("ADDYEAR", 1, "ДатаВремя");
			// AddYears likewise moves February 29 to February 28 when the target year is not a
			// leap year.
			int z = 0;
			if (p[1] is decimal)
				z = (int)(decimal)p[1];
			else if (p[1] is double)
				z = (int)(double)p[1];
			else if (p[1] is int)
				z = (int)p[1];
			else
				ThrowArgumentsType("ADDYEAR", 2, "Число");
			// Вычисляем дату.
			args.Result = ((DateTime)p[0]).AddYears(z);
		}
		#endregion
		#endregion
		#region Уникальные
		#region WEIGHT
		/// <summary>
		/// No arguments are evaluated or checked; the result is whatever the weight resolver
		/// returns.
		/// </summary>
		[FunctionName("WEIGHT")]
		[FunctionDescription("Получить текущий вес")]
		[FunctionExample("WEIGHT()")]
		public static void Weight(NCalc.FunctionArgs args) => args.Result = mS_weightResolver.GetWeight();
		#endregion

		#region GetVariable
		/// <summary>
		/// Group and name go to the variable resolver as given, group first; what an unknown name
		/// yields is decided there.
		/// </summary>
		[FunctionName("VARIABLE")]
		[FunctionDescription("Получить значение переменной")]
		[FunctionExample("VARIABLE('ГРУППА','ИМЯ_ПЕРЕМЕННОЙ')")]
		[FunctionParametersCountAttrbute(1)]
		public static void GetVariable(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров
			var p = args.EvaluateParameters();
			// Так как ожидаем 2 параметра то кол-во параметров должно быть 2, иначе бросаем иключение
			if (p.Length != 2)
				ThrowArgumentsCount("VARIABLE");
			// Далее проверяем что первый параметр является строкой, иначе бросаем исключение
			if (!(p[0] is string))
				ThrowArgumentsType("VARIABLE", 1, "Строка");
			// Проверяем тип второго параметра. Это имя переменной, поэтому значение должно быть строкой. Если это не так то бросаем исключение
			if (!(p[1] is string))
			{
				ThrowArgumentsType("VARIABLE", 2, "Строка");
			}

			// После проверок мы получаем переменную указанной группы
			args.Result = mS_variableResolver.ResolveVariable((string)p[0], (string)p[1]);
		}
		#endregion

		#region COUNTER
		/// <summary>
		/// Uses the same variable resolver as VARIABLE but its counter lookup, with the same
		/// group-then-name order.
		/// </summary>
		[FunctionName("COUNTER")]
		[FunctionDescription("Получить значение счетчика")]
		[FunctionExample("COUNTER('ГРУППА','ИМЯ_СЧЕТЧИКА')")]
		[FunctionParametersCountAttrbute(1)]
		public static void GetCounter(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров
			var p = args.EvaluateParameters();
			// Так как ожидаем 2 параметра то кол-во параметров должно быть 2, иначе бросаем иключение
			if (p.Length != 2)
				ThrowArgumentsCount("COUNTER");
			// Далее проверяем что первый параметр является строкой, иначе бросаем исключение
			if (!(p[0] is string))
				ThrowArgumentsType("COUNTER", 1, "Строка");
			// Проверяем тип второго параметра. Это имя счетчика, поэтому значение должно быть строкой. Если это не так то бросаем исключение
			if (!(p[1] is string))
			{
				ThrowArgumentsType("COUNTER", 2, "Строка");
			}

			// После проверок мы получаем счетчик указанной группы
			args.Result = mS_variableResolver.ResolveCounter((string)p[0], (string)p[1]);
		}
		#endregion

		#region GetField
		/// <summary>
		/// The field name is passed first and the table name second. The table name is not checked
		/// here against the list in the example.
		/// </summary>
		[FunctionName("FIELD")]
		[FunctionDescription("Получить значение поля из базы данных")]
		[FunctionExample("FIELD('ИМЯ_ПОЛЯ','ТАБЛИЦА'), где ТАБЛИЦА одно из НОМЕНКЛАТУРА, ТИПЫ_НОМЕНКЛАТУРЫ, ТАРА, ОПЕРАТОРЫ")]
		[FunctionParametersCountAttrbute(2)]
		public static void GetField(NCalc.FunctionArgs args)
		{
			var p = args.EvaluateParameters();
			if (p.Length != 2)
				ThrowArgumentsCount("FIELD");
			if (!(p[0] is string))
				ThrowArgumentsType("FIELD", 1, "Строка");
			if (!(p[1] is string))
				ThrowArgumentsType("FIELD", 2, "Строка");
			args.Result = mS_fieldResolver.Resolve((string)p[0], (string)p[1]);
		}

		#endregion
		#region GetDynamicVariable
		/// <summary>
		/// Dynamic variables take a single name with no group and are also served by the variable
		/// resolver.
		/// </summary>
		[FunctionName("DVAR")]
		[FunctionDescription("Получить значение динамической переменной")]
		[FunctionExample("DVAR('ИМЯ_ДИНАМИЧЕСКОЙ_ПЕРЕМЕННОЙ')")]
		[FunctionParametersCountAttrbute(1)]
		public static void GetDynamicVariable(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров
			var p = args.EvaluateParameters();
			// Так как ожидаем 1 параметр то кол-во параметров должно быть 1, иначе бросаем иключение
			if (p.Length != 1)
				ThrowArgumentsCount("DVAR");
			// Далее проверяем что первый параметр является строкой, иначе бросаем исключение
			if (!(p[0] is string))
				ThrowArgumentsType("DVAR", 1, "Строка");

			// После проверок мы получаем динамическую переменную
			args.Result = mS_variableResolver.ResolveDynamicVariable((string)p[0]);
		}
		#endregion
		#region Truncate
		[FunctionName("TRUNCATE")]
		[FunctionDescription("Вычисляет целую часть числа")]
		[FunctionExample("TRUNCATE(1.519 * 100), результат данной функции будет 151")]
		[FunctionParametersCountAttrbute(1)]
		public static void Truncate(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров
			var p = args.EvaluateParameters();
			if (p.Length != 1)
				ThrowArgumentsCount("TRUNCATE");
			decimal value;
			try
			{
				value = GetNumeric(p[0]);
			}
			catch (InvalidCastException)
			{
				ThrowArgumentsType("TRUNCATE", 1, "Число");
				return;
			}

			// Math.Truncate on a decimal drops the fraction toward zero and keeps a decimal
			// result: 151.9 gives 151 and -151.9 gives -151.
			args.Result = Math.Truncate(value);
		}
		#endregion

		#region GS1_Barcode
		[FunctionName("GS1BARCODE")]
		[FunctionDescription("Добавляет лидирующий символ FNC1 к значению, возвращаемого функцией CRPTGET")]
		[FunctionExample("GS1BARCODE(CRPTGET(0,10)), при отсутствии лидирующего символа FNC1 добавит его к значению, возвращаемого функцией CRPTGET")]
		[FunctionParametersCountAttrbute(1)]
		public static void GS1_Barcode(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров (Значение последнего считанного кода)
			var p = args.EvaluateParameters();
			if (p.Length != 1)
				ThrowArgumentsCount("GS1BARCODE");
			// A non-string argument becomes null through 'as' and is rejected with the same
			// message as an empty or blank string, which also keeps str[0] below in range.
			var str = p[0] as string;
			if (string.IsNullOrWhiteSpace(str))
				ThrowArgumentsType("GS1BARCODE", 1, "Непустая строка");
			// The leading character is added only when missing, so applying GS1BARCODE twice still
			// gives one. CRPTGET strips the same character, so GS1BARCODE(CRPTGET(...)) yields
			// exactly one.
			if (str[0] != '\u00E8')
				args.Result = "\u00E8" + str;
			else
				args.Result = str;
		}
		#endregion

		#region CRPTGet
		[FunctionName("CRPTGET")]
		[FunctionDescription("Получить код из таблицы \"Честный знак\"")]
		[FunctionExample("CRPTGET(0,10), получить значение кода номер 10 из таблицы \"Честный знак\" 0")]
		[FunctionParametersCountAttrbute(4)]
		public static void CRPTGet(NCalc.FunctionArgs args)
		{
			// Получаем вычисленное значение параметров
			var p = args.EvaluateParameters();
			// Two arguments select a code by table and number; four arguments add an offset and a
			// limit that bound the number.
			if (p.Length != 2 && p.Length != 4)
				ThrowArgumentsCount("CRPTGET");
			// InvalidCastException from GetNumeric is not caught here, so a non-numeric argument
			// reaches the caller unchanged; the int cast drops any fraction.
			var ID = (int)GetNumeric(p[0]);
			var counter = (int)GetNumeric(p[1]);
			if (p.Length == 4)
			{
				var offset = (int)GetNumeric(p[2]);
				var limmit = (int)GetNumeric(p[3]);
				if (offset < 0)
					throw new ArgumentException($"CRPTGET\r\nНеверное значение параметра\r\nСМЕЩЕНИЕ: {offset}");
				if (limmit < 1)
					throw new ArgumentException($"CRPTGET\r\nНеверное значение параметра\r\nЛИМИТ: {limmit}");
				// The number must lie in the inclusive range from offset to offset+limit. For
				// example, offset 10 and limit 5 accept 10 through 15, and 9 or 16 throws
				// IndexOutOfRangeException.
				int max = offset + limmit;
				if (offset > counter || counter > max)
					throw new IndexOutOfRangeException($"CRPTGET\r\nНомер вне диапаноза!\r\n{counter}:[{offset},{max}]");
			}

			var code = mS_crptResolver.GetCode(ID, counter);
			// A code that starts with the leading character has it removed, so the result is the
			// bare code that GS1BARCODE can prefix again; a null or empty code is returned as is.
			if (!string.IsNullOrEmpty(code) && code[0] == '\u00E8')
				code = code.Substring(1, code.Length - 1);
			args.Result = code;
		}
		#endregion
		#endregion
		#endregion
	}
}
