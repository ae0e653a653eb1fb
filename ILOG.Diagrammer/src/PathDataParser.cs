using System;
using System.Collections.Generic;
using System.IO;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// Reads path data in the SVG syntax (M, L, H, V, C, S, Q, T, A and Z commands, absolute
	/// in upper case and relative in lower case) into path segments.
	/// </summary>
	internal sealed class PathDataParser : SimpleParser
	{
		private List<PathSegment> _segments = new List<PathSegment>();
		private Point2D _current;
		private Point2D _subpathStart;
		private Point2D _lastControl;
		private char _lastCommand;

		internal PathDataParser(string data)
			: base(new StringReader(data))
		{
		}

		internal List<PathSegment> Segments
		{
			get { return _segments; }
		}

		/// <summary>
		/// A number ends at the next command letter or separator; nothing more is read there.
		/// </summary>
		protected override short ParseCommand()
		{
			return NUMBER_END;
		}

		private bool AtEnd
		{
			get { return currentChar < 0; }
		}

		private bool AtCommand
		{
			get { return !AtEnd && Char.IsLetter((char)currentChar) && currentChar != 'e' && currentChar != 'E'; }
		}

		private Point2D ReadPoint(bool relative)
		{
			float x = ParseFloat();
			SkipSpaces();
			float y = ParseFloat();
			SkipSpaces();
			return relative ? new Point2D(_current.X + x, _current.Y + y) : new Point2D(x, y);
		}

		private float ReadNumber()
		{
			float value = ParseFloat();
			SkipSpaces();
			return value;
		}

		public override void Parse()
		{
			ReadChar();
			SkipSpaces();
			char command = '\0';
			while (!AtEnd)
			{
				if (AtCommand)
				{
					command = (char)currentChar;
					ReadChar();
					SkipSpaces();
				}
				else if (command == '\0')
				{
					throw new FormatException("Path data must begin with a command.");
				}
				ParseSegment(command);
				// Coordinates after a move are lines.
				if (command == 'M')
					command = 'L';
				else if (command == 'm')
					command = 'l';
				else if (command == 'Z' || command == 'z')
					command = '\0';
			}
		}

		private void ParseSegment(char command)
		{
			bool relative = Char.IsLower(command);
			Point2D p1, p2, p;
			switch (Char.ToUpperInvariant(command))
			{
				case 'M':
					p = ReadPoint(relative);
					_segments.Add(new StartSegment(p));
					_current = _subpathStart = _lastControl = p;
					break;
				case 'L':
					p = ReadPoint(relative);
					_segments.Add(new LineSegment(p));
					_current = _lastControl = p;
					break;
				case 'H':
					p = new Point2D(ReadNumber() + (relative ? _current.X : 0), _current.Y);
					_segments.Add(new LineSegment(p));
					_current = _lastControl = p;
					break;
				case 'V':
					p = new Point2D(_current.X, ReadNumber() + (relative ? _current.Y : 0));
					_segments.Add(new LineSegment(p));
					_current = _lastControl = p;
					break;
				case 'C':
					p1 = ReadPoint(relative);
					p2 = ReadPoint(relative);
					p = ReadPoint(relative);
					AddBezier(p1, p2, p);
					break;
				case 'S':
					p1 = Reflect('C', 'S');
					p2 = ReadPoint(relative);
					p = ReadPoint(relative);
					AddBezier(p1, p2, p);
					break;
				case 'Q':
					p1 = ReadPoint(relative);
					p = ReadPoint(relative);
					AddQuadratic(p1, p);
					break;
				case 'T':
					p1 = Reflect('Q', 'T');
					p = ReadPoint(relative);
					AddQuadratic(p1, p);
					break;
				case 'A':
					float rx = ReadNumber();
					float ry = ReadNumber();
					float rotation = ReadNumber();
					bool large = ReadNumber() != 0;
					bool sweep = ReadNumber() != 0;
					p = ReadPoint(relative);
					_segments.Add(new ArcSegment(p, new Size2D(rx, ry), rotation, large, sweep));
					_current = _lastControl = p;
					break;
				case 'Z':
					_segments.Add(new CloseSegment());
					_current = _lastControl = _subpathStart;
					SkipSpaces();
					break;
				default:
					throw new FormatException("Unknown path command: " + command);
			}
			_lastCommand = Char.ToUpperInvariant(command);
		}

		/// <summary>
		/// The first control point of a smooth curve: the reflection of the last control point
		/// when the previous command drew a curve of the same kind, else the current point.
		/// </summary>
		private Point2D Reflect(char curve, char smooth)
		{
			if (_lastCommand == curve || _lastCommand == smooth)
				return new Point2D(2 * _current.X - _lastControl.X, 2 * _current.Y - _lastControl.Y);
			return _current;
		}

		private void AddBezier(Point2D p1, Point2D p2, Point2D p)
		{
			_segments.Add(new BezierSegment(p1, p2, p));
			_lastControl = p2;
			_current = p;
		}

		/// <summary>
		/// A quadratic curve, as the cubic curve that draws it.
		/// </summary>
		private void AddQuadratic(Point2D q, Point2D p)
		{
			Point2D c1 = new Point2D(_current.X + 2f / 3 * (q.X - _current.X), _current.Y + 2f / 3 * (q.Y - _current.Y));
			Point2D c2 = new Point2D(p.X + 2f / 3 * (q.X - p.X), p.Y + 2f / 3 * (q.Y - p.Y));
			_segments.Add(new BezierSegment(c1, c2, p));
			_lastControl = q;
			_current = p;
		}
	}
}
