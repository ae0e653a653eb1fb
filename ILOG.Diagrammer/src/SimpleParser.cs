/*
 * Base for hand-written text parsers that read a TextReader one character at a time, keeping the
 * lookahead in currentChar (-1 at end of stream, as TextReader.Read returns). Subclasses implement
 * Parse and ParseCommand, and they read numbers through ParseFloat, ParseDouble or ParseShort.
 * ParseNumber copies the number's characters into a growable buffer, which is then parsed with the
 * invariant culture so that '.' is always the decimal point. ReadChar must have been called once
 * before the first number, so that currentChar holds its first character.
 */
using System;
using System.Globalization;
using System.IO;
namespace ILOG.Diagrammer
{
	internal abstract class SimpleParser
	{
		private static readonly NumberFormatInfo _format = CultureInfo.InvariantCulture.NumberFormat;
		private char[] _buffer = new char[16];
		private TextReader _reader;
		public int currentChar;
		private int _bufferSize;
		private const short NUMBER_BEGIN = 0;
		private const short NUMBER_IN_E = 1;
		private const short NUMBER_OUT_E = 2;
		private const short NUMBER_IN_FLOATING = 5;
		protected const short NUMBER_END = 3;
		protected const short NUMBER_ERROR = 4;
		private short _nbState;
		public abstract void Parse();
		protected abstract short ParseCommand();
		/// <summary>
		/// The first character is taken unchecked, so a leading sign is kept. Later a sign ends the
		/// number unless it follows an exponent letter, and a second '.' ends it too: '1.5.3' reads
		/// as 1.5 then .3, '1-2' as 1 then -2, and '1.5e-3' stays whole. On any other character,
		/// spaces and one comma are skipped and ParseCommand's result is stored as the state.
		/// </summary>
		private void ParseNumber()
		{
			this._bufferSize = 0;
			this._nbState = NUMBER_BEGIN;
			this.FillBuffer();
			while (true)
			{
				switch (this.currentChar)
				{
				case '+':
				case '-':
					if (this._nbState == NUMBER_BEGIN || this._nbState == NUMBER_OUT_E || this._nbState == NUMBER_IN_FLOATING)
					{
						this._nbState = NUMBER_END;
						return;
					}
					this.FillBuffer();
					break;
				case '.':
					if (this._nbState == NUMBER_IN_FLOATING)
					{
						this._nbState = NUMBER_END;
						return;
					}
					this._nbState = NUMBER_IN_FLOATING;
					this.FillBuffer();
					break;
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
					this.FillBuffer();
					break;
				case 'E':
				case 'e':
					if (this._nbState != NUMBER_BEGIN)
					{
						this._nbState = NUMBER_ERROR;
					}
					this._nbState = NUMBER_IN_E;
					this.FillBuffer();
					break;
				default:
					this.SkipSpaces();
					this._nbState = this.ParseCommand();
					return;
				}
			}
		}
		protected float ParseFloat()
		{
			this.ParseNumber();
			return float.Parse(this.GetBuffer(), SimpleParser._format);
		}
		protected double ParseDouble()
		{
			this.ParseNumber();
			return double.Parse(this.GetBuffer(), SimpleParser._format);
		}
		/// <summary>
		/// Uses the default integer style, so a buffer holding a point or an exponent makes
		/// short.Parse throw a FormatException.
		/// </summary>
		protected short ParseShort()
		{
			this.ParseNumber();
			return short.Parse(this.GetBuffer(), SimpleParser._format);
		}
		/// <summary>
		/// Grows the buffer by 8 characters when it is full, then appends currentChar and reads the
		/// next character.
		/// </summary>
		private void FillBuffer()
		{
			if (this._buffer.Length <= this._bufferSize)
			{
				char[] array = new char[this._buffer.Length + 8];
				System.Array.Copy(this._buffer, 0, array, 0, this._bufferSize);
				this._buffer = array;
			}
			this._buffer[this._bufferSize++] = (char)this.currentChar;
			this.ReadChar();
		}
		private string GetBuffer()
		{
			return new string(this._buffer, 0, this._bufferSize);
		}
		public SimpleParser(TextReader reader)
		{
			this._reader = reader;
		}
		public void ReadChar()
		{
			this.currentChar = this._reader.Read();
		}
		private void SkipTrueSpaces()
		{
			while (true)
			{
				switch (this.currentChar)
				{
				case 9:
				case 10:
				case 13:
				case 32:
					this.ReadChar();
					break;
				default:
					return;
				}
			}
		}
		/// <summary>
		/// Skips tabs, line feeds, carriage returns and spaces, then at most one comma followed by
		/// more of them, so '1 , 2' and '1 2' separate numbers the same way.
		/// </summary>
		public void SkipSpaces()
		{
			this.SkipTrueSpaces();
			if (this.currentChar == 44)
			{
				this.ReadChar();
				this.SkipTrueSpaces();
			}
		}
	}
}
