#!/bin/bash
# Stand-in for the company's A1 digital certificate: a self-signed test certificate made with
# openssl in run/teste.pfx (password "teste"), in the PKCS#12 form Mono can read, and imported
# into the current user's "My" store, where EscolhaCertificado lists it.
set -e
cd "$(dirname "$0")/.."
mkdir -p run
if [ ! -f run/teste.pfx ]; then
  # Mono's store gives a certificate back without its key when a private value of the key
  # (exponent, CRT exponents, coefficient) is written shorter than its full size: make it again.
  until [ -f run/teste.key ] && openssl rsa -in run/teste.key -noout -text | awk '/^[a-zA-Z]/ {k = $1}
      /^ / {n[k] += gsub(/[0-9a-f][0-9a-f]/, "")} END {exit !(n["privateExponent:"] >= 256 &&
      n["exponent1:"] >= 128 && n["exponent2:"] >= 128 && n["coefficient:"] >= 128)}'; do
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=EMPRESA TESTE LTDA:12345678000195" \
      -keyout run/teste.key -out run/teste.crt 2>/dev/null
  done
  openssl pkcs12 -export -in run/teste.crt -inkey run/teste.key -out run/teste.pfx -passout pass:teste \
    -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1
fi
if ! certmgr -list -c My 2>/dev/null | grep -q "EMPRESA TESTE LTDA"; then
  certmgr -add -c -p teste My run/teste.pfx >/dev/null
fi
