/*
 * Turns CSS text into a list of Rule objects with a state machine driven one token at a time.
 * StreamTokenizer supplies the tokens: parse() sends words, quoted strings, numbers and line ends
 * to gotWord or gotSpace, and sends punctuation through gotToken to one handler per character.
 * Each handler switches on _state, builds Selector, Attribute and Declaration objects, and picks
 * the next state, or throws through parseError. Comma-separated selectors become extra rules in
 * _rulelist that share the same declarations. An @import reads the referenced sheet with a nested
 * Parser. Other at-rules, and @media blocks for other media, are skipped by changing the tokenizer
 * syntax.
 */
using System;
using System.IO;
using System.Collections;

namespace ILOG.Diagrammer.SVG.Css
{
	/// <summary>
	/// Parses a string to extract CSS rules.
	/// </summary> 
	sealed class Parser
	{
		/// <summary>
		/// Kinds of at-rule kept in _at_type while one is being read, with -1 meaning none. Any
		/// at-rule other than import or media is recorded as FONTFACE and skipped.
		/// </summary>
		const short IMPORT   = 1;
		const short MEDIA    = 2;
		const short PAGE     = 3;
		const short FONTFACE = 4;

		/// <summary>
		/// Values of _state; each got* handler accepts only the states listed in its switch.
		/// </summary>
		const int START_AT_SELECTOR    = 0;  // Rule start
		const int START_SELECTOR       = 1;
		const int IN_SELECTOR          = 2;
		const int START_CLASS          = 3;
		const int START_PSEUDO         = 4;
		const int START_ID             = 5;
		const int START_ATTRIBUTE      = 6;
		const int IN_ATTRIBUTE         = 7;
		const int END_ATTRIBUTE        = 8;
		const int BETWEEN_SELECTOR     = 9;  // Rule end
		const int START_DECL           = 10; // Declaration start
		const int IN_DECL              = 11;
		const int END_DECL             = 12;
		const int CLOSE_ATTRIBUTE      = 13; // Either <sp> or ']'
		const int START_AT_RULE        = 14;
		const int IGNORE_AT_RULE       = 15;
		const int START_IMPORT_URL     = 16; // Import url start
		const int IN_IMPORT_URL        = 17;
		const int END_IMPORT_URL       = 18;
		const int START_IMPORT_MEDIA_SELECTOR = 20;
		const int IN_IMPORT_MEDIA_SELECTOR = 21;
		const int END_IMPORT_MEDIA_SELECTOR = 22;
		const int START_MEDIA_SELECTOR = 23;
		const int IN_MEDIA_SELECTOR = 24;
		const int END_MEDIA_SELECTOR = 25;

		/// <summary>
		/// The syntax table of this tokenizer is changed by ignoreAtRule, gotColon and gotLCur, and
		/// ResetTokenizer restores it.
		/// </summary>
		StreamTokenizer _st;
		int    _state;

		/// <summary>
		/// Rules found by the current parse() call, including those of imported sheets.
		/// </summary>
		ArrayList _result;
		/// <summary>
		/// _rule collects the selectors before the first comma; _previousSelector is the last
		/// selector closed, which gotLCur checks so a '{' with no selector is rejected.
		/// </summary>
		Rule _rule;
		Selector _selector;
		Selector _previousSelector;
		Attribute _attribute;
		Declaration _declaration;
		/// <summary>
		/// Combinator seen around the current selector; closeSelector stores it on the selector it
		/// closes and then resets it to NONE.
		/// </summary>
		int    _transition;

		/// <summary>
		/// -1 while selectors go into _rule. Each comma increments it, and later selectors go into
		/// _tmprule, which closeGroupedRule inserts at that index. For "a, b, c {", a goes to
		/// _rule, b to _rulelist[0] and c to _rulelist[1].
		/// </summary>
		int _ruleindex = -1;
		ArrayList _rulelist;
		Rule _tmprule;

		/// <summary>
		/// Set when one compound selector names two different ids; closeSelector then drops that
		/// selector and clears the flag.
		/// </summary>
		bool _IDs;

		short _at_type = -1;
		string _import_url;
		ArrayList _media = new ArrayList();
		int _count;
		/// <summary>
		/// _base resolves relative import URLs. _importChain holds the URLs of sheets being read
		/// along the current import path and is shared by reference with nested parsers.
		/// </summary>
		private Uri _base;
		private ArrayList _importChain = new ArrayList();

		// Constructors
		public Parser(TextReader reader) 
		{
			// _base stays null here until setBaseURL is called, and the import chain starts empty.
			init(reader);
		}
		public Parser(Uri url) : this(url, new ArrayList())
		{
		}
		/// <summary>
		/// The URL is added to the chain before its sheet is downloaded, so the sheet's own imports
		/// can see it.
		/// </summary>
		private Parser(Uri url, ArrayList importChain) 
		{
			_base=url;
			_importChain = importChain;
			_importChain.Add(url);
			System.Net.WebRequest req = System.Net.WebRequest.Create ( url );
			System.Net.WebResponse resp = req.GetResponse();
			init(new StreamReader(resp.GetResponseStream()));
		}

		public void setBaseURL(Uri url)
		{
			_base = url;
		}

		private void init(TextReader reader)
		{
			_st = new StreamTokenizer(reader);
			ResetTokenizer();
		}

		private void ResetTokenizer()
		{
			// Letters, digits, '-' and 160–255 form words, so a name such as "font-size" arrives
			// as one token. Codes 0–31 are whitespace except tab, which is made ordinary
			// afterwards so gotToken treats it like a space. The space itself is an ordinary token
			// that reaches gotSpace.
			_st.ResetSyntax();
			_st.WordChars('a', 'z');
			_st.WordChars('A', 'Z');
			_st.WordChars(160, 255);
			_st.WhitespaceChars(0, 31);
			_st.OrdinaryChar('\t');
			_st.SlashSlashComments(true);
			_st.SlashStarComments(true);
			_st.EolIsSignificant(true);
			_st.WordChars('0', '9');
			_st.WordChars('-', '-');
			_st.QuoteChar('"');
			_st.QuoteChar('\'');
		}

		/// <summary> 
		/// Parse a declaration block.
		/// </summary>
		public Rule parseDeclaration()
		{
			// Used for a declaration block without selectors. A placeholder selector is added
			// because closeRule drops rules that have no selectors. closeRule is called directly
			// because no closing '}' ends the input.
			this.beginRule();
			// We cannot handle some stuff with regular selectors
			Selector sel = new Selector();
			sel._isID = true;
			_rule.AddSelector(sel);
			_state = START_DECL;
			this.parse();
			this.closeRule();
			return _rule;
		}

		/// <summary> 
		/// Parses the input and returns the rules found.
		/// </summary>
		public IList parse()
		{
			// Reset on each call; nested import parsers return their own lists, which are appended
			// here.
			_result = new ArrayList();
			int token;
			while ((token = _st.NextToken()) != StreamTokenizer.TT_EOF) 
			{
				switch (token) 
				{
					// Quoted strings are handled like words, so a quoted text can be an import URL
					// or an attribute target.
					case '"':
					case '\'':
						gotWord(_st.sval);
						break;
					case StreamTokenizer.TT_EOL:
						gotSpace();
						break;
					case StreamTokenizer.TT_WORD:
						gotWord(_st.sval);
						break;
					case StreamTokenizer.TT_NUMBER:
						gotWord(Convert.ToString(_st.nval));
						break;						
					default:
						gotToken(token);
						break;
				}
			}
			// Leaves the state at a rule start, ready for another call.
			_state = START_AT_SELECTOR;
			return _result;
		}

		/// <summary>
		/// Reports a parse error.
		/// </summary>
		private void parseError(string mess, int state)
		{
			// The exception text carries the tokenizer's line number, the message and the numeric
			// state.
			throw new IOException("At " + _st.LineNo() + " " + mess + " "+state);
		}

		/// <summary>
		/// Any character not listed below is passed on as a one-character word.
		/// </summary>
		private void gotToken(int token)
		{
			switch (token) 
			{
				case '\t':
				case ' ':
					gotSpace();
					break;
				case '>':
					gotGT();
					break;
				case '+':
					gotPlus();
					break;
				case ':':
					gotColon();
					break;
				case '~':
					gotTilde();
					break;
				case '=':
					gotEqual();
					break;
				case '[':
					gotLBra();
					break;
				case ']':
					gotRBra();
					break;
				case '{':
					gotLCur();
					break;
				case '}':
					gotRCur();
					break;
				case '*':
					gotStar();
					break;
				case '.':
					gotDot();
					break;
				case '#':
					gotSharp();
					break;
				case ';':
					gotSCol();
					break;
				case ',':
					gotCom();
					break;
				case '@':
					gotAt();
					break;
				case '(':
					gotLPar();
					break;
				case ')':
					gotRPar();
					break;
				default:
					gotWord(((char)token).ToString());
					break;
			}
		}

		/// <summary>
		/// Sets up the tokenizer so the rest of the at-rule arrives as long word tokens, which
		/// gotWord ignores, and only the delimiters stay ordinary. An import ends at ';'. A media
		/// block ends through '{' and '}', counted in _count, which starts at 1 because its opening
		/// '{' is already consumed. Any other at-rule keeps ';', '{' and '}' ordinary.
		/// </summary>
		private void ignoreAtRule()
		{
			_state = IGNORE_AT_RULE;
			_st.ResetSyntax();
			if (_at_type == IMPORT) 
			{
				_st.WordChars(' ', (char) 58); // exclude ';' from range
				_st.WordChars((char) 60, 255); 
			}
			else if (_at_type == MEDIA)
			{
				_count = 1; // number of opened '{'
				_st.WordChars(' ', 'z');
				_st.WordChars('~', 255);
			}
			else // Ignore all 
			{
				_st.WordChars(' ', (char) 58); // exclude ';', '{' and '}' from range
				_st.WordChars((char) 60, (char) 122);
				_st.WordChars((char) 124, (char) 124);
				_st.WordChars((char) 126, 255);
			}
		}

		/// <summary>
		/// begins rule when new one is found
		/// </summary>
		private void beginRule()
		{
			_rule = new Rule();
			_previousSelector = null;
		}

		/// <summary>
		/// Each selector after a comma gets its own Rule.
		/// </summary>
		private void beginGroupedRule()
		{
			_previousSelector = null;
			_ruleindex++;
			_tmprule = new Rule();
		}

		/// <summary>
		/// Called when coma is met
		/// </summary>
		private void closeGroupedRule()
		{
			// A group that collected no selectors, for example one dropped through _IDs, is
			// discarded and its index is used again.
			if (_rulelist==null)
			{
				_rulelist = new ArrayList();
			}
			if (_tmprule.GetSelectors().Count!=0)
			{
				_rulelist.Insert(_ruleindex, _tmprule);
			}
			else
			{
				_ruleindex --;
			}
		}

		/// <summary>
		/// The import is read only when no media are listed or the list names all, print or screen.
		/// A URL that does not parse as absolute is resolved against _base.
		/// </summary>
		private void closeImportMediaSelector()
		{
			if ((_media.Count==0) ||  
				_media.Contains("all") ||  
				_media.Contains("print") || 
				_media.Contains("screen"))
			{
				Uri url = null;

				try 
				{
					// absolute URL?
					url = new Uri(_import_url);
				}
				catch (UriFormatException)
				{
					// relative URL?
					url = new Uri(_base, _import_url);
				}
				// a style sheet that is already being read higher up is not read again
				if (!_importChain.Contains(url))
				{
					try
					{
						// Network and parse errors of the imported sheet are not caught, so they
						// end this parse as well.
						Parser cssparser = new Parser(url, _importChain);
						_result.AddRange(cssparser.parse());
					}
					finally
					{
						// Removing the URL afterwards only cuts cycles: if a.css imports b.css and
						// b.css imports a.css, the inner import is skipped, but another import of
						// the same sheet later on is still read.
						_importChain.Remove(url);
					}
				}
			}

			_media.Clear();
		}
		private void closeMediaSelector()
		{
			if (!_media.Contains("all") &&  
				!_media.Contains("print") && 
				!_media.Contains("screen"))
			{
				ignoreAtRule();
			}
			else
			{
				_state = START_AT_SELECTOR;
			}
			_media.Clear();
		}

		/// <summary>
		/// called when a transition character is met
		/// </summary>
		private void closeSelector()
		{
			// Selectors go to _rule until the first comma and to the current grouped rule after
			// it. A dropped selector still becomes _previousSelector.
			if (!_IDs)
			{
				_selector._transition = _transition;
				if (_ruleindex<0)
				{
					_rule.AddSelector(_selector);
				}
				else
				{
					_tmprule.AddSelector(_selector);
				}
			}
			else
			{
				_IDs = false;
			}
			_previousSelector = _selector;
			_transition       = Selector.NONE;
		}

		/// <summary> 
		/// When an open rule is closed
		/// </summary>
		private void closeRule()
		{
			// Grouped rules are appended after the main rule; gotWord has already given them each
			// declaration.
			_rule.Cleanup(); // optimize rule
			if (_rule.GetSelectors().Count!=0)
			{
				_result.Add(_rule);
			}
			if (_ruleindex != -1)
			{
				_result.AddRange(_rulelist);
				_ruleindex = -1;
				_rulelist.Clear();
			}
		}

		#region Events

		private void gotWord(string word)
		{
			switch (_state) 
			{
				case START_AT_SELECTOR:
					beginRule();
					goto case START_SELECTOR;
				case START_SELECTOR:
					_selector       = new Selector();
					_selector._root = word;
					_state = IN_SELECTOR;
					break;
				case START_CLASS:
					_selector.AddClass(word);
					_state = IN_SELECTOR;
					break;
				case START_PSEUDO:
					_selector.AddPseudo(word);
					_state = IN_SELECTOR;
					break;
				case START_ID:
					// Repeating the same id is accepted, but a second, different id marks the
					// selector to be dropped.
					if (_selector._isID && !(_selector._id.Equals(word)))
					{
						_IDs = true;
					}
					else
					{
						_selector._id = word;
						_selector._isID = true;
					}
					_state = IN_SELECTOR;
					break;
				case START_ATTRIBUTE:
					_attribute._root = word;
					_state = IN_ATTRIBUTE;
					break;
				case END_ATTRIBUTE:
					_attribute._target = word;
					_state = CLOSE_ATTRIBUTE;
					break;
				case START_DECL:
					_declaration       = new Declaration();
					// Interning makes equal property names share one string instance.
					_declaration.PropertyName = string.Intern(word);
					_state = IN_DECL;
					break;
				case END_DECL:
					// The value begins after the ':' and the space is a word character in that
					// syntax, so "fill: #ff0000" yields " #ff0000", trimmed to "#ff0000". The same
					// Declaration object is shared by the main rule and every grouped rule.
					_declaration.PropertyValue = word.Trim();
					_rule.AddDeclaration(_declaration);
					// Grouped Rules
					if (_ruleindex!=-1)
					{
						for (int i=0; i<=_ruleindex; i++)
						{
							((Rule)_rulelist[i]).AddDeclaration(_declaration);
						}
					}
					this.ResetTokenizer();
					break;
				case START_AT_RULE:
					if (word.Equals("import"))
					{
						_at_type = IMPORT;
						// An import is honoured only before any rule has been added in this parse
						// call.
						if (_result.Count!=0) // imports have to be at the top of the css
						{
							ignoreAtRule();
						}
						else
						{
 							_state = START_IMPORT_URL;
						}
					}
					else if (word.Equals("media"))
					{
						_at_type = MEDIA;
						_state = START_MEDIA_SELECTOR;
					}
					else
					{
						_at_type = FONTFACE; // to be ignored
						ignoreAtRule();
 					}
					break;
				// Handles both "@import url(x)" and "@import "x"". In the url form, '(' is
				// ignored, the word is stored and ')' moves to END_IMPORT_URL. A plain word or
				// string is stored and moves there directly.
				case START_IMPORT_URL:
					if (word.Equals("url"))
					{
						_state = IN_IMPORT_URL;
						break;
					}
					else
					{
						_state = END_IMPORT_URL;
						goto case IN_IMPORT_URL;
					}
				case IN_IMPORT_URL:
					_import_url = word;
					break;
				case START_IMPORT_MEDIA_SELECTOR:
					_state = IN_IMPORT_MEDIA_SELECTOR;
					_media.Add(word);
					break;
				case START_MEDIA_SELECTOR:
					_state = IN_MEDIA_SELECTOR;
					_media.Add(word);
					break;
				case IGNORE_AT_RULE:
					break;
				default:
					this.parseError("Bad token word", _state);
					break;
			}
		}

		/// <summary>
		/// Whitespace after a selector word closes that selector, which is how "a b" becomes two
		/// selectors. After an import URL it starts the media list. In the states listed below it
		/// is ignored, and anywhere else it is an error.
		/// </summary>
		private void gotSpace()
		{
			switch (_state) 
			{
				case IN_SELECTOR:
					closeSelector();
					_state = START_SELECTOR;
					break;
				case END_IMPORT_URL:
					_state = START_IMPORT_MEDIA_SELECTOR;
					break;
				case START_AT_SELECTOR:
					break;
				case START_SELECTOR:
					break;
				case START_DECL:
					break;
				case IN_DECL:
					break;
				case END_DECL:
					break;
				case IGNORE_AT_RULE:
					break;
				case START_IMPORT_URL:
					break;
				case IN_IMPORT_URL:
					break;
				case START_IMPORT_MEDIA_SELECTOR:
					break;
				case IN_IMPORT_MEDIA_SELECTOR:
					break;
				case START_MEDIA_SELECTOR:
					break;
				case IN_MEDIA_SELECTOR:
					break;
				default:
					parseError("Bad token <SP>", _state);
					break;
			}
		}

		private void gotStar()
		{
			switch (_state)
			{
				case START_AT_SELECTOR:
					beginRule();
					goto case START_SELECTOR;
				case START_SELECTOR:
					_selector       = new Selector();
					_selector._root = "*";
					_state = IN_SELECTOR;
					break;
				default:
					parseError("Bad token *", _state);
					break;
			}
		}

		/// <summary>
		/// A leading '.' creates a selector with no root element, and the class name follows.
		/// </summary>
		private void gotDot()
		{
			switch (_state) 
			{
				case START_AT_SELECTOR:
					beginRule();
					goto case START_SELECTOR;
				case START_SELECTOR:
					_selector       = new Selector();
					goto case IN_SELECTOR;
				case IN_SELECTOR:
					_state = START_CLASS;
					break;
				default:
					parseError("Bad token .", _state);
					break;
			}
		}

		/// <summary>
		/// Starts a pseudo-class in a selector. Inside a declaration it separates name and value.
		/// </summary>
		private void gotColon()
		{
			switch (_state) 
			{
				case START_AT_SELECTOR:
					beginRule();
					goto case START_SELECTOR;
				case START_SELECTOR:
					_selector       = new Selector();
					_state = START_PSEUDO;
					break;
				case IN_SELECTOR:
					_state = START_PSEUDO;
					break;
				case IN_DECL:
					// This is ugly!!! Hexa #XXX are not interpreted correctly.
					_state = END_DECL;
					// In this syntax, space to '9', '@' to 'z' and 127–255 are word characters, so
					// the whole value arrives as one word. The characters ':' to '?', which
					// include ';', become whitespace.
					_st.ResetSyntax();
					_st.WordChars(' ', '9');
					_st.WordChars('@', 'z');
					_st.WordChars((char)127, 255);
					_st.WhitespaceChars(':', '?');
					break;
				default:
					parseError("Bad token :", _state);
					break;
			}
		}

		private void gotSharp()
		{
			switch (_state) 
			{
				case START_AT_SELECTOR:
					beginRule();
					goto case START_SELECTOR;
				case START_SELECTOR:
					_selector       = new Selector();
					goto case IN_SELECTOR;
				case IN_SELECTOR:
					_state = START_ID;
					break;
				default:
					parseError("Bad token #", _state);
					break;
			}
		}

		/// <summary>
		/// Records the combinator in _transition, where closeSelector picks it up.
		/// </summary>
		private void gotGT()
		{
			switch (_state) 
			{
				case START_AT_SELECTOR:
					beginRule();
					goto case START_SELECTOR;
				case START_SELECTOR:
					_transition = Selector.CHILD;
					_state = START_SELECTOR;
					break;
				case IN_SELECTOR:
					_transition = Selector.CHILD;
					closeSelector();
					_state = START_SELECTOR;
					break;
				default:
					parseError("Bad token >", _state);
					break;
			}
		}

		private void gotPlus()
		{
			switch (_state) 
			{
				case START_AT_SELECTOR:
					beginRule();
					goto case START_SELECTOR;
				case START_SELECTOR:
					_transition = Selector.DIRECT_ADJACENT;
					_state = START_SELECTOR;
					break;
				case IN_SELECTOR:
					_transition = Selector.DIRECT_ADJACENT;
					closeSelector();
					_state = START_SELECTOR;
					break;
				default:
					parseError("Bad token +", _state);
					break;
			}
		}

		private void gotTilde()
		{
			switch (_state) 
			{
				case IN_ATTRIBUTE:
					_attribute._match = Attribute.SUBSTRING;
					break;
				default:
					parseError("Bad token ~", _state);
					break;
			}
		}

		private void gotVert()
		{
			switch (_state) 
			{
				case IN_ATTRIBUTE:
					_attribute._match = Attribute.BEGIN;
					break;
				default:
					parseError("Bad token ~", _state);
					break;
			}
		}

		private void gotEqual()
		{
			switch (_state) 
			{
				case IN_ATTRIBUTE:
					_attribute._match = Attribute.EXACT;
					// The next word becomes the attribute's target.
					_state = END_ATTRIBUTE;
					break;
				default:
					parseError("Bad token =", _state);
					break;
			}
		}

		private void gotLBra()
		{
			switch (_state) 
			{
				case START_AT_SELECTOR:
					beginRule();
					goto case START_SELECTOR;
				case START_SELECTOR:
					_selector       = new Selector();					
					goto case IN_SELECTOR;
				case IN_SELECTOR:
					_attribute      = new Attribute();
					_state          = START_ATTRIBUTE;
					break;
				default:
					parseError("Bad token [", _state);
					break;
			}
		}

		private void gotRBra()
		{
			switch (_state) 
			{
				case IN_ATTRIBUTE:
					// "[name]" with no '=' is an existence test.
					_attribute._match = Attribute.EXIST;
					goto case CLOSE_ATTRIBUTE;
				case CLOSE_ATTRIBUTE:
					_selector.AddAttribute(_attribute);
					_state = IN_SELECTOR;
					break;
				default:
					parseError("Bad token ]", _state);
					break;
			}
		}

		/// <summary>
		/// A '{' after selectors starts the declarations and closes any pending grouped rule.
		/// </summary>
		private void gotLCur()
		{
			switch (_state) 
			{
				case IN_SELECTOR:
					closeSelector();
					goto case START_SELECTOR;
				case START_SELECTOR:
					if (_previousSelector==null)
					{
						parseError("Bad Token {", _state);
						_state=START_SELECTOR;
					}
					else
					{
						_state = START_DECL;
					}
					if (_ruleindex!=-1)
					{
						this.closeGroupedRule();
					}
					break;
				case IN_MEDIA_SELECTOR:
					this.closeMediaSelector();
					break;
				case IGNORE_AT_RULE:
					if (_at_type == MEDIA)
					{
						// Nested braces inside a skipped @media block are counted so that only the
						// matching '}' ends it.
						_count++;
					}
					else
					{
						// ignore the block up to its closing '}'
						_st.ResetSyntax();
						// Every character except '}' becomes a word character, so the block up to
						// the first '}' is read as one ignored word.
						_st.WordChars(' ', (char) 124);
						_st.WordChars((char) 126, 255);
					}
					break;
				default:
					parseError("Bad token {", _state);
					break;
			}
		}

		private void gotRCur()
		{
			switch (_state) 
			{
				case START_DECL:
				case END_DECL:
					closeRule();
					_state = START_AT_SELECTOR;
					break;
				case IGNORE_AT_RULE:
					if (_at_type == MEDIA)
					{
						_count--;
						if (_count==0)
						{
							_state = START_AT_SELECTOR;
							_at_type = -1;
							ResetTokenizer();
						}
					}
					else
					{
						_state = START_AT_SELECTOR;
						_at_type = -1;
						ResetTokenizer();
					}
					break;
				case START_AT_SELECTOR:
					// The '}' that ends an accepted @media block.
					if (_at_type == MEDIA)
					{
						_at_type = -1;
						break;
					}
					// otherwise fall to default 

					goto default;
				default:
					parseError("Bad token }", _state);
					break;
			}
		}

		private void gotSCol()
		{
			switch (_state) 
			{
				case END_DECL:
					_state = START_DECL;
					this.ResetTokenizer();
					break;
				case IGNORE_AT_RULE:
					_state = START_AT_SELECTOR;
					this.ResetTokenizer();
					_at_type = -1;
					break;
				case IN_IMPORT_MEDIA_SELECTOR:
					closeImportMediaSelector();
					_state   = START_AT_SELECTOR;
					_at_type = -1;
					break;
				case END_IMPORT_URL:
				case START_IMPORT_MEDIA_SELECTOR:
					// An import with no media list is performed here. A non-empty list in
					// START_IMPORT_MEDIA_SELECTOR means it ended with a comma, which is an error.
					if (_media.Count==0)
					{
						closeImportMediaSelector();
						_state = START_AT_SELECTOR;
						_at_type = -1;
					}
					else
					{
						goto default;
					}
					break;
				default:
					parseError("Bad token ;", _state);
					break;
			}
		}

		/// <summary>
		/// Called when 'XX,'  is found
		/// </summary>
		private void gotCom()
		{
			// A comma directly after a selector word starts a new grouped rule. In media lists it
			// moves on to the next name.
			switch (_state)
			{
				case IN_SELECTOR:
					this.closeSelector();
					if (_ruleindex!=-1)
					{
						this.closeGroupedRule();
					}
					this.beginGroupedRule();
					_state = START_SELECTOR;
					break;
				case IN_MEDIA_SELECTOR:
					_state = START_MEDIA_SELECTOR;
					break;
				case IN_IMPORT_MEDIA_SELECTOR:
					_state = START_IMPORT_MEDIA_SELECTOR;
					break;
				default:
					parseError("Bad token ,", _state);
					break;
			}
		}

		private void gotAt()
		{
			switch (_state) 
			{
				case START_AT_SELECTOR:
					_state = START_AT_RULE;
					break;
				default:
					parseError("Bad token @", _state);
					break;
			}
		}

		/// <summary>
		/// '(' is accepted only inside an import url(...).
		/// </summary>
		private void gotLPar()
		{
			switch (_state) 
			{
				case IN_IMPORT_URL:
					break;
				default:
					parseError("Bad token @", _state);
					break;
			}
		}

		private void gotRPar()
		{
			switch (_state) 
			{
				case IN_IMPORT_URL:
					_state = END_IMPORT_URL;
					break;
				default:
					parseError("Bad token @", _state);
					break;
			}
		}
		#endregion
	}
}
