// Stand-in for the order gateway that Dorrozo.Core's Getir helper reads on localhost:3000.
// Node.js, no packages. GET /urunler answers <folder>/urunler.json and POST /siparisler answers
// <folder>/siparisler.json, both read anew on each request from the folder given as the first
// argument. Anything else, or a missing file, answers 404.
// Usage: node stubs/gateway.js stubs/gateway-data
const http = require('http');
const fs = require('fs');
const path = require('path');

const klasor = process.argv[2] || path.join(__dirname, 'gateway-data');
const yollar = { 'GET /urunler': 'urunler.json', 'POST /siparisler': 'siparisler.json' };

http.createServer((req, res) => {
  req.resume();
  const dosya = yollar[req.method + ' ' + req.url.split('?')[0]];
  fs.readFile(dosya ? path.join(klasor, dosya) : '', (err, veri) => {
    if (err) {
      res.writeHead(404, { 'Content-Type': 'text/plain' });
      res.end('Not found');
      return;
    }
    res.writeHead(200, { 'Content-Type': 'application/json; charset=utf-8' });
    res.end(veri);
  });
}).listen(3000, '127.0.0.1', () => console.log('gateway stand-in on 127.0.0.1:3000, folder ' + klasor));
