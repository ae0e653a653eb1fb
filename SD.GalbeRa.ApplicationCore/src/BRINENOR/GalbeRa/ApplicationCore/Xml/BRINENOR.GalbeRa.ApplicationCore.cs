/*
 * Buffers XML in memory so it can be written and then read back. During the writing phase the
 * writer fills a memory stream. PrepareForDeserialization flushes the writer, rewinds the stream
 * and opens a reader over the same bytes. The switch goes only from writing to reading, and
 * afterwards Writer throws. Dispose closes the writer, any reader and the stream once.
 */
namespace SD.GalbeRa.ApplicationCore.Xml {
    public class InMemorySerializerDeserializer : SD.GalbeRa.Core.ISerializer, System.IDisposable {
        private readonly System.IO.MemoryStream _stream;
        private bool _disposed;
        /// <summary>
        /// True from construction until PrepareForDeserialization runs; the Writer getter checks it
        /// to refuse writes during reading.
        /// </summary>
        private bool _serializing;
        private readonly System.Xml.XmlWriter _writer;
        private System.Xml.XmlReader _reader;
        public InMemorySerializerDeserializer(SD.GalbeRa.Core.EncodingType encodingToUse) {
            _stream = new System.IO.MemoryStream();
            _writer = SD.GalbeRa.Core.Xml.XmlUtils.CreateXmlWriter((System.IO.Stream)_stream, SD.GalbeRa.Core.CoreUtils.EncodingTypeToTextEncoding(encodingToUse));
            _serializing = true;
        }
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize((object)this);
        }
        public void Close() {
            // Closing ends both phases, the same as disposing.
            Dispose();
        }
        public System.StringComparer GetNameOrderingComparer() {
            return ApplicationUtils.GetNameOrderingComparer();
        }
        public void PrepareForDeserialization() {
            // Flush before rewinding so any buffered output is in the stream, or the reader could
            // see incomplete XML.
            _writer.Flush();
            // Rewind so the reader starts at the first written byte rather than at the end.
            _stream.Seek(0L, System.IO.SeekOrigin.Begin);
            _reader = SD.GalbeRa.Core.Xml.XmlUtils.CreateXmlReader((System.IO.Stream)_stream);
            SD.GalbeRa.Core.Xml.XmlExtensionMethods.PrepareReaderForFirstRead(_reader);
            _serializing = false;
        }
        private void Dispose(bool disposing) {
            // _disposed makes repeated calls do nothing; with disposing false nothing is released.
            if (disposing && !_disposed) {
                _writer.Close();
                if (_reader != null) {
                    _reader.Close();
                }
                // The stream is closed only while it still reports it can read or write, which
                // skips it if closing the writer or reader already closed it.
                if (_stream.CanRead || _stream.CanWrite) {
                    _stream.Close();
                    _stream.Dispose();
                }
                _disposed = true;
            }
        }
        public System.Xml.XmlWriter Writer {
            get {
                if (_serializing) {
                    return _writer;
                }
                throw new SD.GalbeRa.Core.Exceptions.InternalErrorException("get_Writer", "InMemorySerializer", "Get access on Writer while Serializer is in deserialization phase");
            }
            set {
                throw new System.NotSupportedException("The writer is already managed by this class, it's  not settable");
            }
        }
        public System.Xml.XmlReader Reader {
            get {
                // The first Reader access switches to reading on its own, after which Writer
                // throws.
                if (_reader == null) {
                    PrepareForDeserialization();
                }
                return _reader;
            }
        }
    }
}
