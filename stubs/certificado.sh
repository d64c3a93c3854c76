#!/bin/bash
# Stand-in for the company's A1 digital certificate: a self-signed test certificate made with
# openssl in run/teste.pfx (password "teste"), in the PKCS#12 form Mono can read, and imported
# into the current user's "My" store, where EscolhaCertificado lists it.
set -e
cd "$(dirname "$0")/.."
mkdir -p run
if [ ! -f run/teste.pfx ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=EMPRESA TESTE LTDA:12345678000195" \
    -keyout run/teste.key -out run/teste.crt 2>/dev/null
  openssl pkcs12 -export -in run/teste.crt -inkey run/teste.key -out run/teste.pfx -passout pass:teste \
    -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1
fi
if ! certmgr -list -c My 2>/dev/null | grep -q "EMPRESA TESTE LTDA"; then
  certmgr -add -c -p teste My run/teste.pfx >/dev/null
fi
