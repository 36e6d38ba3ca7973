"""FTP server of a member for the tests: Debian's pyftpdlib on 127.0.0.1, one user, one folder.

Usage: ftp_server.py USER PASSWORD FOLDER PORT
Mono's FtpWebRequest asks for SIZE without first switching to binary type, as .NET Framework's
does; sessions start in binary type here so that the server answers it.
"""
import sys
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer


class BinaryHandler(FTPHandler):
    def __init__(self, *args, **kwargs):
        super().__init__(*args, **kwargs)
        self._current_type = 'i'


user, password, folder, port = sys.argv[1:5]
authorizer = DummyAuthorizer()
authorizer.add_user(user, password, folder, perm="elradfmw")
BinaryHandler.authorizer = authorizer
FTPServer(("127.0.0.1", int(port)), BinaryHandler).serve_forever()
